/*
 * Gives gold for sharing to a social service and sets which children of the share panel are shown.
 * ShareByInt picks a service by index. The matching share method starts an Android share intent,
 * directly or from a frame-end coroutine, then increments that service's count in
 * Core.myData.shareInfo and saves. ShareByInt then reads that count to decide whether to add 5
 * gold, and after a payout it calls Start again to refresh the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Share_Controller : MonoBehaviour {

  private string shareTxt;
  private string topTxt;

  [SerializeField] private UnityEngine.UI.Text[] shareTexts;

  public Texture2D shareTexture;


  /// <summary>
  /// The panel layout depends on the order GetComponentsInChildren returns, so reordering children
  /// changes which elements are hidden or relabeled.
  /// </summary>
  private void Start() {
    showText(GetComponentsInChildren<UnityEngine.UI.Text>());
    showImage(GetComponentsInChildren<UnityEngine.UI.Image>());


  }






  public void ShareByInt(int _share) {
    // Read before any reward, so SuccesfullBuy gets the balance from before the +5.
    int myGold = Core.myData.myGold;

    // Each share method counts the share and saves, so a count of 1 is the first share.
    switch (_share) {
      case 0:
        InstaShare();
        if (Core.myData.shareInfo[0] > 1) { return; } else { Core.myData.myGold += 5; } break;
      case 1:
        TwitterShare();
        if (Core.myData.shareInfo[1] > 1) { return; } else { Core.myData.myGold += 5; } break;
      case 2:
        GoogleShare();
        if (Core.myData.shareInfo[2] > 1) { return; } else { Core.myData.myGold += 5; } break;
      case 3:
        ShareFB();
        if (Core.myData.shareInfo[3] > 1) { return; } else { Core.myData.myGold += 5; } break;
      case 4:
        AndroidJavaClass jc = new AndroidJavaClass("com.bratelio.zspbmn.MainActivity");
        jc.CallStatic("ShowMsg", new object[1] { "BuyFb" });
        ShareWhatsapp();
        // WhatsApp has a looser limit: counts 1 to 5 pass, so each of the first five shares pays 5
        // gold.
        if (Core.myData.shareInfo[4] > 5) { return; } else { Core.myData.myGold += 5; } break;
    }
    // Reached only after a payout, because each return above skips both this call and the refresh.
    Hungar_Camera.init.SuccesfullBuy(myGold, 1);
    Start();
  }



  public void TwitterShare() {
    AndroidSocialGate.StartShareIntent(topTxt, shareTxt, shareTexture, "twi");
    Core.myData.shareInfo[1] += 1;
    Core.SaveData();
  }

  public void InstaShare() {
    AndroidSocialGate.StartShareIntent(topTxt, shareTxt, shareTexture, "insta");
    Core.myData.shareInfo[0] += 1;
    Core.SaveData();
  }


  public void GoogleShare() {
    AndroidSocialGate.StartGooglePlusShare(shareTxt, shareTexture);
    Core.myData.shareInfo[2] += 1;
    Core.SaveData();
  }

  public void ShareFB() {
    // The count is saved now, before the coroutine shares at the end of the frame, so ShareByInt
    // already sees the new value.
    StartCoroutine(PostFBScreenshot());
    Core.myData.shareInfo[3] += 1;
    Core.SaveData();
  }
  public void ShareWhatsapp() {
    StartCoroutine(PostWhatsappScreenshot());
    Core.myData.shareInfo[4] += 1;
    Core.SaveData();
  }


  IEnumerator PostScreenshot() {
    yield return new WaitForEndOfFrame();//уничтожение анимации после
    AndroidSocialGate.StartShareIntent(topTxt, shareTxt, shareTexture, string.Empty);
  }

  IEnumerator PostFBScreenshot() {
    yield return new WaitForEndOfFrame();//уничтожение анимации после
    AndroidSocialGate.StartShareIntent(topTxt, shareTxt, shareTexture, "facebook.katana");
  }
  IEnumerator PostWhatsappScreenshot() {
    yield return new WaitForEndOfFrame();//уничтожение анимации после
    AndroidSocialGate.StartShareIntent(topTxt, shareTxt, shareTexture, "whatsapp");
  }



  /// <summary>
  /// Index 0 is left as is, index 20 shows 100 and index 21 gets a fixed label; every other index
  /// is hidden.
  /// </summary>
  public void showText(Text[] texts) {
    if (texts.Length == 0) { return; }

    for (int i = 0; i < texts.Length; i++) {
      Text txt = texts[i];
      if (i == 20) { //золото за видео
        txt.text = "100";

      }
      else if (i == 21) {//бесплатно 
        txt.text = "观看广告可以获得奖励";
      }
      else {
        switch (i) {
          case 0: break; //плашка инфо
          case 20: break;//золото за видео
          case 21: break;//бесплатно 
          default: {
              txt.gameObject.SetActive(false);
              break;
            }
        }
      }

    }
  }





  public void showImage(Image[] images) {
    if (images.Length == 0) { return; }

    for (int i = 0; i < images.Length; i++) {
      Image image = images[i];

      #region испонемые перки


      // Positions 5 through 33 are hidden, so the sixth image found (i = 5) is switched off while
      // the first five stay on.
      if (i > 4 && i < 34) {
        image.gameObject.SetActive(false);
      }
      #endregion

    }
  }

}
