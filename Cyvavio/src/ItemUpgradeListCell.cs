/*
 * List cell with a tinted background, a thumbnail and a title, used by the inventory list
 * controllers. Title reads and writes the UI text directly.
 */
using QualeLia;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;

public class ItemUpgradeListCell : QualeLiaViewCell {

  [SerializeField]
  private OverdriveImage m_BackgroundImage;

  [SerializeField]
  private OverdriveImage m_ThumbnailImage;

  [SerializeField]
  private Text m_TitleText;

  public string Title {
    get{ return m_TitleText.text;}
    set{ m_TitleText.text = value;}
  }

  public Color BackgroundColor {
    set { m_BackgroundImage.color = value; }
  }

  public void SetThumbnailImage(string imageName) {
    
    // Setting the color to white keeps the loaded sprite untinted. Item and upgrade images are
    // both looked up under the same key prefix.
    m_ThumbnailImage.color = Color.white;
    m_ThumbnailImage.SetSpriteFromKey("UpgradeImages/" + imageName);
  }
}
