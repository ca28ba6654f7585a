// Stand-in for the outside services: GooglePlayGames (never signed in), UnityEngine.Social, UnityEngine.SocialPlatforms,
// UnityEngine.Advertisements, Assets.SimpleAndroidNotifications (prints what it would schedule), UnityEngine.Purchasing's Product
// and codeless IAPButton (there is no store: a purchase answers unpaid),
// and SpriteSkinRPC (the character art's sprite-sheet swapper, a plain holder).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GooglePlayGames.BasicApi
{
    public class Achievement
    {
        public string Id { get; set; }
        public bool IsUnlocked { get; set; }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SelectUIStatus { SavedGameSelected = 1, AuthenticationError = -3 }

    public interface ISavedGameMetadata { }

    public interface ISavedGameClient
    {
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.BasicApi.SavedGame;

    // The service is never signed in: callbacks answer false or AuthenticationError, GetAchievement answers null.
    public class PlayGamesPlatform : ISavedGameClient
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public bool IsAuthenticated() => false;
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) => callback?.Invoke(false);
        public Achievement GetAchievement(string achievementId) => null;
        public ISavedGameClient SavedGame => this;
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback) => callback?.Invoke(SelectUIStatus.AuthenticationError, null);
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Only the namespace is imported by the game.
    internal interface ISocialPlatform { }
}

namespace UnityEngine.Advertisements
{
    // Only the namespace is imported by the game.
    internal static class Advertisement { }
}

namespace UnityEngine
{
    public static class Social
    {
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
    }
}

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; }
        public ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public Product(string id) { definition = new ProductDefinition(id); }
    }

    // Unity IAP's codeless button: its tap asks the store for productId. There is no store here, so it answers
    // unpaid and onPurchaseFailed runs; only a test's own call sets Paid, which runs onPurchaseComplete instead.
    public class IAPButton : MonoBehaviour
    {
        public static bool Paid;
        public string productId;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product> onPurchaseFailed = new UnityEvent<Product>();

        void Start() => GetComponent<Button>().onClick.AddListener(PurchaseProduct);

        void PurchaseProduct()
        {
            var product = new Product(productId);
            if (Paid) { onPurchaseComplete.Invoke(product); return; }
            Debug.Log($"The store answered unpaid: {productId}");
            onPurchaseFailed.Invoke(product);
        }
    }
}

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Event }

    public static class NotificationManager
    {
        public static int Send(TimeSpan delay, string title, string message, Color smallIconColor, int id, NotificationIcon smallIcon)
        {
            Console.Out.WriteLine($"Notification {id} in {delay}: {title}: {message}");
            return id;
        }
    }
}

public class SpriteSkinRPC : MonoBehaviour
{
    public Texture2D newSprite;
    public string folderPath;
}
