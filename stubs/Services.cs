// Stand-in for the outside services: GooglePlayGames (never signed in), UnityEngine.Social, UnityEngine.SocialPlatforms,
// UnityEngine.Advertisements, Assets.SimpleAndroidNotifications (records what it would schedule), UnityEngine.Purchasing's Product,
// and SpriteSkinRPC (the character art's sprite-sheet swapper, a plain holder).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public class Achievement
    {
        public string Id { get; set; }
        public bool IsUnlocked { get; set; }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    // The service is never signed in: callbacks answer false, GetAchievement answers null.
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public bool IsAuthenticated() => false;
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) => callback?.Invoke(false);
        public Achievement GetAchievement(string achievementId) => null;
        public void ShowSelectSavedGameUI(string title, Action<bool> callback) => callback?.Invoke(false);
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
