using UnityEngine;

namespace allazo
{
    public class DestructableWall : MonoBehaviour
    {
        public int doorIndex = -1;
        [Range(1, 100)]
        public int wallLenght = 5;
        public GameObject fullWallSegmentPrefab;

        [Range(1, 100)]
        public float wallSpacing = 1;
        public GameObject[] brokenWallSegmentPrefabs;
        [SerializeField]
        private bool wallGenerated = false;

        // Start is called before the first frame update
        void Start()
        {
            DestroyWall();
            GenerateWall();
        }

        public void GenerateWall()
        {
            // Segments are laid along the forward axis: segment i sits i × wallSpacing ahead, with
            // index doorIndex left as a gap. The default −1 means no door.
            for (int i = 0; i < wallLenght; i++) // loop which generates the wall
            {
                if (i != doorIndex)
                {
                    Vector3 segmentPosition = this.transform.position + this.transform.forward * i * wallSpacing; //calculate location & rotation of segment to be spawned + offset
                    GameObject fullWall = GameObject.Instantiate(fullWallSegmentPrefab, segmentPosition, this.transform.rotation);
                    fullWall.transform.localScale = this.transform.localScale; //scale the wall segs based on this component (destructable wall) & make it a child of this obj
                    if (fullWall.GetComponent<WallSegment>() == null)
                    {
                        fullWall.AddComponent<WallSegment>(); //can apply damge & repair so attach the script
                    }

                    fullWall.transform.parent = this.transform;

                }
            }

            //after generating the wall - wallGenerated bool goes to true
            wallGenerated = true;
        }

        public void DestroyWall() //loop that destroys all wall segments of a certain tag in a specific hierarchy
        {

            // Stepping i back after each immediate destroy keeps the loop from skipping the child
            // that shifts into the freed index.
            for (int i = 0; i < this.transform.childCount; i++)
            {
                Transform child = this.transform.GetChild(i);

                if (child.CompareTag("Wall Segment"))
                {
                    // DestroyImmediate is used so the children are gone before GenerateWall runs
                    // in the same Start.
                    GameObject.DestroyImmediate(child.gameObject);
                    i--;
                }
            }

            wallGenerated = false;
        }

        public void BreakWall(WallSegment seg)
        {
            seg.brokenWall = brokenWallSegmentPrefabs[Random.Range(0, brokenWallSegmentPrefabs.Length)];
            seg.Kill();
        }

    }
}
