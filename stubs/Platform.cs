// Stand-ins for the remaining mobile SDKs: Firebase's dependency check (always Available),
// DeadMosquito's AndroidGoodies share sheet (prints the shared text) and Unity's Android local
// notifications (kept as sent, printed with their fire time).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public static class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace DeadMosquito.AndroidGoodies
{
    public static class AndroidShare
    {
        public static void ShareText(string subject, string body, bool withChooser, string chooserTitle)
        {
            Console.WriteLine("Share: " + subject + ": " + body.Replace("\n", " "));
        }
    }
}

namespace Unity.Notifications.Android
{
    public enum Importance { Default }

    public class AndroidNotificationChannel
    {
        /// <summary>
        /// Only the id is kept, whereas Unity's channel also keeps the name, description and
        /// importance passed here.
        /// </summary>
        public AndroidNotificationChannel(string id, string name, string description, Importance importance)
        {
            Id = id;
        }

        public string Id { get; }
    }

    public class AndroidNotification
    {
        public string Title, Text;
        public DateTime FireTime;
    }

    public static class AndroidNotificationCenter
    {
        static HashSet<string> channels = new HashSet<string>();
        public static List<AndroidNotification> Scheduled { get; private set; } = new List<AndroidNotification>();

        internal static void Reset()
        {
            channels = new HashSet<string>();
            Scheduled = new List<AndroidNotification>();
        }

        public static void RegisterNotificationChannel(AndroidNotificationChannel channel) => channels.Add(channel.Id);

        public static int SendNotification(AndroidNotification notification, string channelId)
        {
            if (!channels.Contains(channelId))
            {
                return -1;
            }
            Scheduled.Add(notification);
            Console.WriteLine("Notification at " + notification.FireTime.ToString("HH:mm:ss") + ": " + notification.Title + " - " + notification.Text);
            return Scheduled.Count;
        }

        public static void CancelAllNotifications()
        {
            if (Scheduled.Count > 0)
            {
                Console.WriteLine("Notifications cancelled: " + Scheduled.Count);
            }
            Scheduled.Clear();
        }
    }
}
