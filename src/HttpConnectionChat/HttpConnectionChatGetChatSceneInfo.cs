/*
 * Holds the chat scene data types and the request that fills them.
 * HttpConnectionChatGetChatSceneInfo calls chat/getChatSceneInfo and parses four sections of the
 * reply in order: club, friends, stamp board and maintenance. Club, StampBoardInfo and
 * MaintenanceInfo are assigned only when their section is present, so otherwise they keep their
 * earlier value. FriendList is rebuilt on every reply. The HttpConnectionChat types hold values
 * behind private setters, except StampBoardInfo.HasNotice.
 */
using System.Collections;
using System.Collections.Generic;
using Derby.XMPP;

namespace HttpConnectionChat
{
    /// <summary>
    /// Club id and member cap from the club section; a missing id becomes an empty string and a
    /// missing cap becomes 0.
    /// </summary>
    public class ClubInfo
    {
        public ClubInfo(string i_id, int i_maxMember)
        {
            Id = i_id;
            MaxMember = i_maxMember;
        }

        public string Id
        {
            get;
            private set;
        }

        public int MaxMember
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Ordered list of friends, each pairing an AppRoster built from the id and nickname with chat
    /// icon data. Lookups match the id exactly and return the first match.
    /// </summary>
    public class FriendList
    {
        public class FriendData
        {
            public FriendData(AppRoster i_roster, ChatIcon.Data i_iconData)
            {
                Roster = i_roster;
                IconData = i_iconData;
            }

            public AppRoster Roster
            {
                get;
                private set;
            }

            public ChatIcon.Data IconData
            {
                get;
                private set;
            }
        }

        public FriendList()
        {
            Data = new List<FriendData>();
        }

        public List<FriendData> Data
        {
            get;
            private set;
        }

        /// <summary>
        /// Builds a new AppManagedRoster on every read, so changes to the returned object do not
        /// reach Data.
        /// </summary>
        public AppManagedRoster Rosters
        {
            get
            {
                var result = new AppManagedRoster();
                Data.ForEach(x => result.Add(x.Roster.Id, x.Roster.Nickname));
                return result;
            }
        }

        public void Add(string i_id, string i_nickname, ChatIcon.Data i_iconData)
        {
            var data = new FriendData(new AppRoster(i_id, i_nickname), i_iconData);
            Data.Add(data);
        }

        /// <summary>
        /// Always returns a new FriendData, even for an unknown id, in which case both Roster and
        /// IconData are null. The list is searched once for each of the two fields.
        /// </summary>
        public FriendData Find(string i_id)
        {
            return new FriendData(FindRoster(i_id), FindIconData(i_id));
        }
        
        public AppRoster FindRoster(string i_id)
        {
            var result = Data.Find(x => x.Roster.Id == i_id);
            return result != null ? result.Roster : null;
        }
        
        public ChatIcon.Data FindIconData(string i_id)
        {
            var result = Data.Find(x => x.Roster.Id == i_id);
            return result != null ? result.IconData : null;
        }
    }
    
    public class StampBoardInfo
    {
        public class Banner
        {
            /// <summary>
            /// These values match the integer browser_type in the reply. A number outside 0–2 is
            /// still cast and kept as an unnamed enum value.
            /// </summary>
            public enum Browser
            {
                Native = 0,
                WebViewDefault = 1,
                WebViewMini = 2
            }
            
            public Banner(string i_assetKey, Browser i_type, string i_url, string i_title)
            {
                AssetKey = i_assetKey;
                Type = i_type;
                Url = i_url;
                Title = i_title;
            }

            public string AssetKey
            {
                get;
                private set;
            }

            public Browser Type
            {
                get;
                private set;
            }

            public string Url
            {
                get;
                private set;
            }

            public string Title
            {
                get;
                private set;
            }
        }

        public StampBoardInfo(List<Banner> i_banners, bool i_hasNotice)
        {
            Banners = i_banners;
            HasNotice = i_hasNotice;
        }

        public List<Banner> Banners
        {
            get;
            private set;
        }
        
        /// <summary>
        /// The only public setter among these types, so a caller can change the notice flag locally
        /// after parsing.
        /// </summary>
        public bool HasNotice
        {
            get;set;
        }
    }

    public class MaintenanceInfo
    {
        public MaintenanceInfo(bool i_hasPlan, float i_toRunSec)
        {
            HasPlan = i_hasPlan;
            ToRunSec = i_toRunSec;
        }

        public bool HasPlan
        {
            get;
            private set;
        }

        /// <summary>
        /// Seconds until maintenance as sent by the server, or 0 when the field is missing.
        /// </summary>
        public float ToRunSec
        {
            get;
            private set;
        }
    }
}

public class HttpConnectionChatGetChatSceneInfo : ConnectionBase
{
    public HttpConnectionChat.ClubInfo Club
    {
        get;
        private set;
    }
    
    public HttpConnectionChat.FriendList FriendList
    {
        get;
        private set;
    }
    
    public HttpConnectionChat.StampBoardInfo StampBoardInfo
    {
        get;
        private set;
    }
    
    public HttpConnectionChat.MaintenanceInfo MaintenanceInfo
    {
        get;
        private set;
    }

    public HttpConnectionChatGetChatSceneInfo() : base() { }

    public override string getModuleUrl()
    {
        return "chat/getChatSceneInfo";
    }

    public override bool reciveResultData(Hashtable i_receiveData)
    {
        // クラブの登録.
        {
            JSONObject club = JsonUtility.getByHashtableToJSONObject(i_receiveData, "club");
            // A missing club section leaves Club as it was.
            if (club != null)
            {
                var clubId = JsonUtility.getByJsonToString(club, "id", string.Empty);
                var clubMaxMember = JsonUtility.getByJsonToStringWithParseInteger(club, "max_member", 0);
                Club = new HttpConnectionChat.ClubInfo(clubId, clubMaxMember);
            }
        }

        // フレンドリスト登録.
        FriendList = new HttpConnectionChat.FriendList();
        {
            JSONObject friends = JsonUtility.getByHashtableToJSONObject(i_receiveData, "friends");
            foreach (var friend in friends.list)
            {
                var friendId = JsonUtility.getByJsonToString(friend, "id", string.Empty);
                var friendName = JsonUtility.getByJsonToString(friend, "name", string.Empty);
                var friendIcon = JsonUtility.getByJsonToJSONObject(friend, "icon_data");
                // An entry missing its id, name or icon_data is skipped, so FriendList can hold
                // fewer entries than the reply.
                if (string.IsNullOrEmpty(friendId) || string.IsNullOrEmpty(friendName) || friendIcon == null) continue;
                FriendList.Add(friendId, friendName, new ChatIcon.Data(friendIcon));
            }
        }
        
        // スタンプボード情報取得.
        {
            JSONObject stampBoardInfo = JsonUtility.getByHashtableToJSONObject(i_receiveData, "stampboard_info");
            if (stampBoardInfo != null)
            {
                var banners = new List<HttpConnectionChat.StampBoardInfo.Banner>();
                JSONObject bannersJson = JsonUtility.getByJsonToJSONObject(stampBoardInfo, "banners");
                // Missing text fields become empty strings, and a missing browser_type becomes 0,
                // which is Native.
                bannersJson.list.ForEach(x =>
                {
                    var assetKey = JsonUtility.getByJsonToString(x, "asset_key", string.Empty);
                    var browserType = JsonUtility.getByJsonToStringWithParseInteger(x, "browser_type", 0);
                    var url = JsonUtility.getByJsonToString(x, "url", string.Empty);
                    var title = JsonUtility.getByJsonToString(x, "title", string.Empty);
                    banners.Add(new HttpConnectionChat.StampBoardInfo.Banner(assetKey, 
                        (HttpConnectionChat.StampBoardInfo.Banner.Browser)browserType, url, title));
                });
                // Any nonzero value counts as a notice: 2 gives true, and a missing field gives
                // false.
                var hasNotice = 
                    JsonUtility.getByJsonToStringWithParseInteger(stampBoardInfo, "has_notice", 0) != 0;
                StampBoardInfo = new HttpConnectionChat.StampBoardInfo(banners, hasNotice);
            }
        }

        // メンテナンス情報取得.
        {
            JSONObject maintenanceInfo = JsonUtility.getByHashtableToJSONObject(i_receiveData, "maintenance");
            if (maintenanceInfo != null)
            {
                // Compared as text, so any value other than "0" counts as a planned maintenance; a
                // missing field defaults to "0".
                var hasPlan = JsonUtility.getByJsonToString(maintenanceInfo, "has_plan", "0") != "0";
                var toRunSec = JsonUtility.getByJsonToStringWithParseFloat(maintenanceInfo, "to_run_sec", 0.0f);
                MaintenanceInfo = new HttpConnectionChat.MaintenanceInfo(hasPlan, toRunSec);
            }
        }
        
        return true;
    }
}
