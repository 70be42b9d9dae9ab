/*
 * Wall piece that can be broken and rebuilt. Kill hides its mesh and disables its collider and
 * NavMeshObstacle; it spawns the brokenWall prefab only if the mesh was still visible, and removes
 * that prefab after 10 seconds. While the piece is broken, a Mom-tagged player inside its trigger
 * can rebuild it with a right click if scrapCount covers WallReCost, which is then subtracted.
 */
using UnityEngine;
using UnityEngine.AI;

namespace allazo
{
    public class WallSegment : MonoBehaviour, Killable
    {
        public GameObject brokenWall;
        public GameObject CurrbrokenWall;
        public int WallReCost;

        public void Kill()
        {
            if(gameObject.GetComponent<MeshRenderer>().enabled)
            {
                 CurrbrokenWall = Instantiate(brokenWall, this.transform.position, this.transform.rotation);
                Destroy(CurrbrokenWall.gameObject, 10);
            }
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            gameObject.GetComponent<BoxCollider>().enabled = false;
            // With the NavMeshObstacle off, the gap no longer blocks NavMesh agents.
            gameObject.GetComponent<NavMeshObstacle>().enabled = false;
        }

        public void OnTriggerStay(Collider other)
        {
            if (other.gameObject.tag == "Mom")
            {
                if (gameObject.GetComponent<MeshRenderer>().enabled == false)
                {
                    print("Rebuild available");
                    if (other.GetComponent<Player>().interactStep)
                    {
                        print("Clicky");
                        if (GameManager.pickableItems.scrapCount >= WallReCost)
                        {
                            gameObject.GetComponent<MeshRenderer>().enabled = true;
                            gameObject.GetComponent<BoxCollider>().enabled = true;
                            gameObject.GetComponent<NavMeshObstacle>().enabled = true;
                            GameManager.pickableItems.scrapCount -= WallReCost;
                        }
                    }

                }
            }
        }
    }
}
