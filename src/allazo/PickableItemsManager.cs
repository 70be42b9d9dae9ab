/*
 * Holds the collected food, scrap and bullet counts that other scripts change through GameManager,
 * and rewrites the three labels every frame.
 */
using UnityEngine;
using TMPro;

namespace allazo
{
    public class PickableItemsManager : MonoBehaviour
    {
        public int scrapCount;
        public int bulletsCount;
        public int foodCount;

        [Header("UI ELEMENTS")]
        public TextMeshProUGUI Foodtxt;
        public TextMeshProUGUI Scraptxt;
        public TextMeshProUGUI Bullettxt;

        private void Update()
        {
            Foodtxt.text =" :"+foodCount;
            Scraptxt.text =" :"+scrapCount;
            Bullettxt.text =" :"+bulletsCount;
        }

    }
}

/// <summary>
/// Item kinds switched on by PickableItem.PickUpItem.
/// </summary>
public enum PickableItemTypes
{
    food,
    scraps,
    bullets
}
