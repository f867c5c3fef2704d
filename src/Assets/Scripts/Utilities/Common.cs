using UnityEngine;

public static class Common
{
    private const string StorePageUrl = "https://links.example/zalnolor";

    // Opens the game's page in the app store (to update the app).
    public static void GoToStorePage()
    {
        Application.OpenURL(StorePageUrl);
    }
}
