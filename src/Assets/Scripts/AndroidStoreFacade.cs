using UnityEngine;

// Opens a page of the Android store (Google Play or Samsung Apps) from its URL.
public class AndroidStoreFacade {

  public static void OpenAndroidStore (string url) {
    Application.OpenURL(url);
  }

}
