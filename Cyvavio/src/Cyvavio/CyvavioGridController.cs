/*
 * Rebuilds a GridView's cells. LoadData clears the view's lists and destroys the children under
 * Featured, Grid/Top and Grid/Bottom, calls the subclass's InstantiateCells, and then calls
 * GridView.InitializeGrid to reapply spacing, background and the featured side. The shown subclass
 * builds its cells and passes them to AddCells, which puts each cell into its slot.
 */
using Cyvavio.UI;
using System.Collections.Generic;
using UnityEngine;

namespace Cyvavio
{
  namespace UI
  {
    public abstract class CyvavioGridController : BaseBehaviour
    {
      public   GridView GridView;

      protected abstract void InstantiateCells();

      private void SetFeatured(GameObject go)
      {
        Transform featuredGo = GridView.Featured.transform;

        GridView.Cells.Add(go);
        go.transform.SetParent(featuredGo, false);
        go.transform.localScale = featuredGo.localScale;
      }

      protected void AddCells(List<GameObject> gridCells, bool hasFeatured)
      {
        // Cells must be assigned before any cell is placed, because GetTransformCell chooses Top
        // or Bottom from the Cells count.
        GridView.Cells = gridCells;

        if (hasFeatured)
        {
          GridView.Featured.SetActive(true);
          AddChildToParent(gridCells[0], GridView.GetTransformFeatured());
        }
        else
        {
          GridView.Featured.SetActive(false);
        }

        // With a featured cell, index 0 is already placed under Featured, so the loop starts at 1.
        // For five cells, indices 1 and 2 go to Top and 3 and 4 go to Bottom.
        for (int i = hasFeatured ? 1 : 0; i < gridCells.Count; ++i)
        {
          AddChildToParent(gridCells[i], GridView.GetTransformCell(i));
        }
      }

      private void AddChildToParent(GameObject child, Transform parent)
      {
        child.transform.SetParent(parent, false);
        child.transform.localScale = parent.localScale;
      }

      private void DestroyChildren(Transform t)
      {
        foreach (Transform child in t)
        {
          Destroy(child.gameObject);
        }
      }

      public void LoadData()
      {
        ClearData();
        InstantiateCells();

        GridView.InitializeGrid();
      }

      public void ClearData()
      {
        GridView.PlaceholderCells.Clear();
        GridView.Cells.Clear();

        DestroyChildren(GridView.transform.Find("Featured"));
        DestroyChildren(GridView.transform.Find("Grid").transform.Find("Top"));
        DestroyChildren(GridView.transform.Find("Grid").transform.Find("Bottom"));
      }
    }
  }
}
