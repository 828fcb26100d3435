using UnityEngine;

// Opens a page of Apple's App Store from its URL.
public class AppStoreFacade {

  public static void OpenAppStore (string url) {
    Application.OpenURL(url);
  }

}
