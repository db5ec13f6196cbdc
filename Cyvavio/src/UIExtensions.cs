/*
 * Rectangle and coordinate helpers for UI code. The RectTransform Intersect turns both transforms
 * into axis-aligned world rects through WorldRect and then tests them with the Rect overload.
 * WorldToCanvas and CanvasToWorld scale a position between the main camera's pixel size and the
 * reference resolution of the first CanvasScaler found, and each is the inverse of the other.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class UIExtensions {

  private static Vector2 _CanvasResolution;

  public static bool Intersect(this RectTransform currentRect, RectTransform rect) {
    Rect currentRectWorld = WorldRect(currentRect);
    Rect rectWorld = WorldRect(rect);
    
    return Intersect(currentRectWorld, rectWorld);
  }
  
  public static bool Intersect(this Rect currentRect, Rect rect) {
    float[] firstRectMinCoords = { currentRect.xMin, currentRect.yMin };
    float[] firstRectMaxCoords = { currentRect.xMax, currentRect.yMax };
    
    float[] secondRectMinCoords = { rect.xMin, rect.yMin };
    float[] secondRectMaxCoords = { rect.xMax, rect.yMax };
    
    // Each axis must overlap: the first min lies in [second min, second max), or the second min
    // lies strictly between the first min and first max. Example: x ranges 0..10 and 5..15
    // overlap, but 0..10 and 10..20 only touch, so the result is false.
    for (uint dim = 0; dim < 2; dim++) {
      if (firstRectMinCoords[dim] >= secondRectMinCoords[dim] && 
          firstRectMinCoords[dim] < secondRectMaxCoords[dim] ||
          secondRectMinCoords[dim] > firstRectMinCoords[dim] && 
          secondRectMinCoords[dim] < firstRectMaxCoords[dim]) {
        continue;
      }
      
      return false;
    }
    
    return true;
  }
  
  public static Rect WorldRect(this RectTransform currentRect) {
    Vector3[] cornerArray = new Vector3[4];
    currentRect.GetWorldCorners(cornerArray);
    
    // Taking min and max over the four corners gives a bounding box even when the transform is
    // rotated.
    Rect newRect = new Rect {
     xMin = cornerArray.Min( corner => corner.x ),
     yMin = cornerArray.Min( corner => corner.y ),
     xMax = cornerArray.Max( corner => corner.x ),
     yMax = cornerArray.Max( corner => corner.y ),
    };
    
    return newRect;
  }
  
  public static Vector2 WorldToCanvas(this Vector2 worldPos) {
    Vector2 referenceResolution = GameObject.FindObjectOfType<CanvasScaler>().referenceResolution; 
    Vector2 screenResolution = new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight);
    
    // Example: a screen 1920 px wide with a reference width of 960 gives ratioW 2, so x 400 maps
    // to 200.
    float ratioW = screenResolution.x / referenceResolution.x;
    float ratioH = screenResolution.y / referenceResolution.y;
    
    return new Vector2(worldPos.x / ratioW, worldPos.y / ratioH);
  }
  
  public static Vector2 CanvasToWorld(this Vector2 canvasPos) {
    Vector2 referenceResolution = GameObject.FindObjectOfType<CanvasScaler>().referenceResolution; 
    Vector2 screenResolution = new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight);
    
    // The ratios are the inverse of WorldToCanvas's: with the same sizes ratioW is 0.5, so x 200
    // maps back to 400.
    float ratioW = referenceResolution.x / screenResolution.x;
    float ratioH = referenceResolution.y / screenResolution.y;
    
    return new Vector2(canvasPos.x / ratioW, canvasPos.y / ratioH);
  }
}
