/*
 * Parallax scrolling: each child layer moves horizontally by a fixed fraction of the bound
 * object's x position, offset from where the layer started.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    public class Parallax : MonoBehaviour
    {
        public float biasFactor1 = 0.5f;
        public float biasFactor2 = 0.2f;
        public float biasFactor3 = 0.05f;
        
        private Vector3[] startPositions;
        private Transform[] backgrounds;
        private float[] biasFactor;
        public GameObject binding;


        void Start()
        {
            startPositions = new Vector3[transform.childCount];
            backgrounds = new Transform[transform.childCount];
            biasFactor = new float[transform.childCount];

            for (int childIndex = 0; childIndex < transform.childCount; childIndex++)
            {
                Transform child = transform.GetChild(childIndex);
                startPositions[childIndex] = child.position;

                backgrounds[childIndex] = child;
                
                // Only the first three children get configured factors. Later children keep the
                // default 0 and stay at their start x.
                if (childIndex < 3)
                {
                    biasFactor[childIndex] = childIndex == 0 ? biasFactor1 : (childIndex == 1 ? biasFactor2 : biasFactor3);
                }
            }
        }

        void Update()
        {
            
            float binderX = binding.transform.position.x;

            for (int childIndex = 0; childIndex < transform.childCount; childIndex++)
            {
                Transform background = backgrounds[childIndex].transform;
                // For example, binding x 10 with factor 0.5 and start x 2 puts the layer at x 7.
                // The y position is kept, and z becomes 0.
                background.position = new Vector3(binderX * biasFactor[childIndex] + startPositions[childIndex].x, background.position.y);
            }
            
        }
    }
}
