/*
 * Lays out a featured slot next to Top and Bottom rows under a horizontal layout group, and also
 * runs in the editor. A controller fills Cells and calls InitializeGrid. InitializeGrid copies the
 * inspector's background colour and visibility to the image, zeroes the root padding, copies
 * CellSpacing to the active layout groups and moves Featured to the chosen side. GetTransformCell
 * chooses the row for a cell index from the total cell count. The Cell*Scale properties supply the
 * uniform scales that cells read for their images.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Cyvavio
{
    namespace UI
    {

        /// <summary>
        /// RequireComponent keeps a HorizontalLayoutGroup on this object, and that is the
        /// HorizontalOrVerticalLayoutGroup that InitializeGrid fetches.
        /// </summary>
        [ExecuteInEditMode]
        [RequireComponent(typeof(HorizontalLayoutGroup))]
        public class GridView : BaseBehaviour
        {
            #region Unity bound

            public GameObject   CellPrefab;
            public GameObject   AltFeatured;
            public GameObject   Featured;
            public GameObject   Top;
            public GameObject   Bottom;

            public Color        BackgroundColor = new Color(1f, 1f, 1f, 1f);

            #endregion

            #region Unity Inspector Properties

            public bool ShowBackground;
            public bool FeatureOnLeft;
            [Range(0, 100)]
            public int  CellSpacing;

            [Range(3, 5)]
            public int NumberOfCells = 5;
            #endregion

            #region Private Fields

            private HorizontalOrVerticalLayoutGroup _root;
          
            /// <summary>
            /// These are serialized so they can be edited in the inspector, and the Cell*Scale
            /// properties turn each one into a uniform Vector3.
            /// </summary>
            [SerializeField]
            private float _CellScale = 0.55f;
            [SerializeField]
            private float _CellWideScale = 1.1f;
            [SerializeField]
            private float _CellTallScale = 1.1f;
          
            #endregion
            private List<GameObject> gridCells = new List<GameObject>();
            public List<GameObject> PlaceholderCells = new List<GameObject>();

            public List<GameObject> Cells
            {
              get { return gridCells; }
              // The setter replaces the list itself. After AddCells, the view and the caller share
              // one list, so ClearData's Clear empties both.
              set { gridCells = value; }
            }
            #region Public Methods

            public Transform GetTransformFeatured()
            {
              return Featured.transform;
            }

            public Transform GetTransformCell(int index)
            {
              // The row depends on the total count. With 5 cells, index 0 is the featured cell;
              // indices 1 and 2 return Top, and 3, 4 and any other index return Bottom. With 4 or
              // any other count, indices 0 and 1 return Top and the rest return Bottom. So a
              // featured grid of 4 puts only index 1 in Top.
              switch (gridCells.Count)
              {
                case 5:
                  switch (index)
                  {
                    case 1: case 2:
                      return Top.transform;

                    case 3: case 4: default:
                      return Bottom.transform;
                  }

                case 4:
                default:
                  switch (index)
                  {
                    case 0: case 1:
                      return Top.transform;

                    case 2: case 3: default:
                      return Bottom.transform;
                  }
              }
            }

            public Vector3 CellScale { get { return new Vector3(_CellScale, _CellScale, _CellScale); } }
            public Vector3 CellWideScale { get { return new Vector3(_CellWideScale, _CellWideScale, _CellWideScale); } }
            public Vector3 CellTallScale { get { return new Vector3(_CellTallScale, _CellTallScale, _CellTallScale); } }

            #endregion

            #region Private Methods

            /// <summary>
            /// Unity calls OnValidate when an inspector value changes, so edits to spacing,
            /// background or side take effect at once.
            /// </summary>
            private void OnValidate()
            {
                InitializeGrid();
            }

            #endregion

            public void InitializeGrid()
            {
                _root = GetComponent<HorizontalOrVerticalLayoutGroup>();
                _root.hideFlags = HideFlags.HideInInspector;

                GetComponent<OverdriveImage>().color = BackgroundColor;
                GetComponent<OverdriveImage>().enabled = ShowBackground;
                GetComponent<OverdriveImage>().hideFlags = HideFlags.HideInInspector;

                if (_root != null)
                {
                    _root.padding = new RectOffset(0, 0, 0, 0);
                    // Passing false skips inactive children. GetComponentsInChildren also returns
                    // the root's own group, so the root gets CellSpacing as well.
                    HorizontalOrVerticalLayoutGroup[] groups = GetComponentsInChildren<HorizontalOrVerticalLayoutGroup>(false);
                    foreach (var l in groups)
                    {
                        l.spacing = CellSpacing;
                    }
                }

                SetFeaturedSide(FeatureOnLeft);
            }

            /// <summary>
            /// Reactivates every entry. When the list has five or more entries, it then hides fixed
            /// indices so that count entries stay visible; count is first clamped to the list size.
            /// For example, count 3 hides 2 and 4 and leaves 0, 1 and 3. Count 0, 5 or more matches
            /// no case, so every entry stays active.
            /// </summary>
            private void AdjustLayout(List<GameObject> list, int count)
            {
                count = Math.Min(count, list.Count);
                for (int i = 0; i < list.Count; ++i)
                {
                    SetActive(i, true, list);
                }

                if (list.Count > 4)
                {
                  switch (count)
                  {
                    case 4:
                        SetActive(2, false, list);
                        break;

                    case 3:
                        SetActive(2, false, list);
                        SetActive(4, false, list);
                        break;

                    case 2:
                        SetActive(2, false, list);
                        SetActive(3, false, list);
                        SetActive(4, false, list);
                        break;

                    case 1:
                        SetActive(1, false, list);
                        SetActive(2, false, list);
                        SetActive(3, false, list);
                        SetActive(4, false, list);
                        break;
                  }
                }
            }

            private void SetActive(int index, bool active, List<GameObject> list)
            {
                // An index past the end of the list is ignored.
                if (list.Count > index)
                {
                    list[index].SetActive(active);
                }
            }

            public void SetFeaturedSide(bool onLeft)
            {
                // Sibling order decides placement in the horizontal layout: first puts Featured on
                // the left and last puts it on the right.
                if (onLeft)
                {
                    Featured.transform.SetAsFirstSibling();
                }
                else
                {
                    Featured.transform.SetAsLastSibling();
                }
            }
        }
    }
}
