// The rest of the vendored Android plugin's NotificationChannelGroup (the plugin's core is not in the repository),
// written from the game's calls and working through the Android bridge stand-in.
using System.Collections.Generic;
using BravoMex.AndroidGoodies.Internal;
using UnityEngine;

namespace BravoMex.AndroidGoodies
{
    public partial class NotificationChannelGroup
    {
        public NotificationChannelGroup(string id, string name)
        {
            ajo = new AndroidJavaObject("android.app.NotificationChannelGroup", id, name);
        }

        /// <summary>
        /// The channels of this group, as the notification manager gives them back with the group.
        /// </summary>
        public List<NotificationChannel> Channels => GetChannelsJAVA();

        List<NotificationChannel> GetChannelsJAVA()
        {
            var channels = new List<NotificationChannel>();
            if (!ApiCheck) return channels;
            var list = AJO.CallAJO("getChannels");
            int size = list.CallInt("size");
            for (int i = 0; i < size; i++)
                channels.Add(new NotificationChannel(list.CallAJO("get", i)));
            return channels;
        }
    }
}
