/*
 * Collectible that Player picks up on trigger entry. PickUpItem adds to the shared counters by
 * type (one food, five scraps or one bullet), then destroys the item. Food that is not picked up
 * destroys itself after 15 seconds.
 */
using UnityEngine;

namespace allazo
{
    public class PickableItem : MonoBehaviour
    {
        public PickableItemTypes type;

        private void Start()
        {
            if (type == PickableItemTypes.food)
            {
                print("-fruit");
                Destroy(gameObject, 15);
            }
        }

        public void PickUpItem()
        {

            switch (type)
            {

                case PickableItemTypes.food:
                    GameManager.pickableItems.foodCount += 1;
                    break;

                case PickableItemTypes.scraps:
                    GameManager.pickableItems.scrapCount += 5;
                    break;

                case PickableItemTypes.bullets:
                    GameManager.pickableItems.bulletsCount += 1;
                    break;
            }

            Destroy(transform.gameObject);
        }
    }
}
