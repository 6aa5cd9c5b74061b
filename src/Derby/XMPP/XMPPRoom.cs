/*
 * Wraps one XMPP multi-user chat room on a shared client. It joins and leaves the room, sends
 * plain and media group messages, tracks participants from presence, and reads the room name and
 * description through service discovery. EnterRoom registers presence and message filters for the
 * room before joining, so OnPresence and OnReceivedRoomMessage receive its stanzas; ExitRoom
 * removes them. BuildRoom also installs a one-shot presence check. When the first presence carries
 * status 201, a chain of IQ callbacks requests an instant room, fetches and submits its
 * configuration, revokes membership and refreshes room info. Otherwise the room is left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Matrix;
using Matrix.Xml;
using Matrix.Xmpp;
using Matrix.Xmpp.Disco;
using Matrix.Xmpp.Muc;
using Matrix.Xmpp.Muc.Owner;
using Matrix.Xmpp.Client;
using Matrix.Xmpp.XData;

namespace Derby.XMPP {
    /// <summary>
    /// Each instance is bound to the single room address given to the constructor. Every later
    /// filter, send and MUC call targets that roomJid.
    /// </summary>
    public class XMPPRoom {

        //************************************************************
        // 定数
        //************************************************************
        private const string SUPER_USER_NAME = "admin";

        /// <summary>
        /// The count is the participant list size after the change. It is also 0 when the change
        /// was a duplicate add or the removal of an unknown id.
        /// </summary>
        public delegate void ParticipantsDelegate(Jid i_roomAddress, string i_userId, int i_participantsCount);
        public delegate void ReceivedGetRoomInfoDelegate( XMPPRoomInfo i_roomInfo );
        public delegate void ReceivedMessageDelegate(RoomMessageData i_roomMessageData);


        //************************************************************
        // メンバ
        //************************************************************
        private XmppClient xmppClient = null;
        private XMPPExtend xmppExtend = null;

        /// <summary>
        /// Both managers are created per room on the shared client, so several rooms can run their
        /// own requests side by side.
        /// </summary>
        private MucManager mucManager = null;
        private DiscoManager discoManager = null;

        /// <summary>
        /// Starts from the empty string through Jid's implicit conversion and is replaced in the
        /// constructor.
        /// </summary>
        private Jid roomJid = string.Empty;
        /// <summary>
        /// Set by EnterRoom. It is used as the nickname for joining and leaving and as the target
        /// of RevokeMembership.
        /// </summary>
        private string userId = string.Empty;

        /// <summary>
        /// Pending only between BuildRoom and the next presence OnPresence handles. Returning false
        /// makes OnPresence leave the room.
        /// </summary>
        private Func<PresenceEventArgs, bool> onBuildRoomPresence;

        public string GroupCategory { get; private set; } = null;

        /// <summary>
        /// Holds the user parts of occupants seen in presence, without duplicates.
        /// </summary>
        public List<string> ParticipantIds { get; private set; } = null;

        /// <summary>
        /// Replaced by BuildRoom and again by every parsed disco info result.
        /// </summary>
        public XMPPRoomInfo RoomInfo { get; private set; } = null;


        public XMPPRoom( XmppClient i_xmppClient, XMPPExtend i_xmppExtend, string i_roomAddress, string i_groupCategory ) {
            xmppClient = i_xmppClient;
            xmppExtend = i_xmppExtend;
            mucManager = new MucManager( xmppClient );
            discoManager = new DiscoManager( xmppClient );

            roomJid = new Jid( i_roomAddress );

            GroupCategory = i_groupCategory;
            RoomInfo = new XMPPRoomInfo();
            ParticipantIds = new List<string>();
        }

        //イベント
        private event ParticipantsDelegate onEnterParticipantsEvent;
        /// <summary>
        /// Each public event forwards to a private backing event, which the class null-checks and
        /// raises itself.
        /// </summary>
        public event ParticipantsDelegate OnEnterParticipantsEvent {
            add {
                this.onEnterParticipantsEvent += value;
            }
            remove {
                this.onEnterParticipantsEvent -= value;
            }
        }

        private event ParticipantsDelegate onExitParticipantsEvent;
        public event ParticipantsDelegate OnExitParticipantsEvent {
            add {
                this.onExitParticipantsEvent += value;
            }
            remove {
                this.onExitParticipantsEvent -= value;
            }
        }

        private event ReceivedGetRoomInfoDelegate onReceivedGetRoomInfoEvent;
        public event ReceivedGetRoomInfoDelegate OnReceivedGetRoomInfoEvent {
            add {
                this.onReceivedGetRoomInfoEvent += value;
            }
            remove {
                this.onReceivedGetRoomInfoEvent -= value;
            }
        }

        private event ReceivedMessageDelegate onReceivedMessageEvent;
        public event ReceivedMessageDelegate OnReceivedMessageEvent {
            add {
                this.onReceivedMessageEvent += value;
            }
            remove {
                this.onReceivedMessageEvent -= value;
            }
        }

        /// <summary>
        /// Filters are added before the join is sent so the room's reply presence is routed here.
        /// Passing false skips the disco request.
        /// </summary>
        public void EnterRoom( string i_userId, bool i_allowGetRoomInfo = true ) {
            userId = i_userId;

            // BareJidComparer matches on the bare address, so stanzas from any room/nick full JID
            // reach the handlers.
            xmppClient.PresenceFilter.Add( roomJid, new BareJidComparer(), OnPresence );
            xmppClient.MessageFilter.Add( roomJid, new BareJidComparer(), OnReceivedRoomMessage );

            mucManager.EnterRoom( roomJid, userId );

            if( i_allowGetRoomInfo ) {
                RequestGetRoomInfo();
            }
        }

        /// <summary>
        /// The name and description are stored first because the configuration callback later
        /// writes them into the room form. The join skips disco because the build chain fetches
        /// info at its end.
        /// </summary>
        public void BuildRoom( string i_userId, string i_roomName, string i_roomDescription ) {
            RoomInfo = new XMPPRoomInfo( i_roomName, i_roomDescription );

            EnterRoom( i_userId, false );

            onBuildRoomPresence = ( i_presenceEventArgs ) => {
                // The handler clears itself first, so it runs only once whatever the outcome.
                onBuildRoomPresence = null;

                Matrix.Xmpp.Muc.User.X statusList = i_presenceEventArgs.Presence.MucUser;

                if( statusList == null ) {
                    return false;
                }


                // Status 201 means this join created the room. An already existing room returns
                // false here, and OnPresence then leaves it.
                if( !statusList.HasStatus( 201 ) ) {
                    return false;
                }


                ////////////////////////////////////////////////////////////
                // ルームが新規に生成された場合
                ////////////////////////////////////////////////////////////
                // お部屋の設定を行う
                mucManager.RequestInstantRoom( roomJid, OnCallbackRequestInstantRoom );


                return true;
            };
        }

        public void ExitRoom() {
            mucManager.ExitRoom( roomJid, userId );

            // After removal, stanzas from the room are no longer routed to this instance.
            xmppClient.PresenceFilter.Remove( roomJid );
            xmppClient.MessageFilter.Remove( roomJid );
        }

        public void SendMessage( string i_message ) {
            // Plain text goes in the body with the groupchat type, so the room relays it to all
            // occupants.
            var message = new Message {
                To = roomJid,
                Body = i_message,
                Type = MessageType.Groupchat
            };

            xmppClient.Send( message );
        }

        public void SendStampMessage( string i_mediaId ) {
            SendMediaMessage( XMPPExtend.MediaType.Stamp, i_mediaId );
        }

        public void SendMiniStampMessage( string i_mediaId ) {
            SendMediaMessage( XMPPExtend.MediaType.MiniStamp, i_mediaId );
        }

        public void SendIngameStampMessage( string i_mediaId ) {
            SendMediaMessage( XMPPExtend.MediaType.IngameStamp, i_mediaId );
        }

        private void SendMediaMessage( XMPPExtend.MediaType i_type, string i_mediaId ) {
            // No body is set. XMPPExtend attaches the media payload chosen by type and id.
            var message = new Message {
                To = roomJid,
                Type = MessageType.Groupchat
            };

            xmppExtend.AddMediaXmlToMessage( message, i_type, i_mediaId );

            xmppClient.Send( message );
        }

        private void RequestGetRoomInfo() {
            // Runs when the disco reply arrives. The IQ type is not checked, and a reply without
            // an Info element ends without raising the event.
            discoManager.DiscoverInformation( roomJid, ( i_xmppSender, i_iqEventArgs ) => {
                Info info = i_iqEventArgs.Iq.Element<Info>();

                if( info == null ) {
                    return;
                }

                string roomName = string.Empty;

                IEnumerable<Identity> identityEnumerable = info.GetIdentities();
                if( identityEnumerable != null && identityEnumerable.Any() ) {
                    List<Identity> identityList = identityEnumerable.ToList();
                    // The first identity's name becomes the room name. With no identities it stays
                    // empty.
                    roomName = identityList[0].Name;
                }

                // The description comes from the room info form; without the form or that field
                // it stays empty.
                Field descriptions = info.XData?.GetField( "muc#roominfo_description" );

                string roomDescription = descriptions != null ? descriptions.GetValue() : string.Empty;

                RoomInfo = new XMPPRoomInfo( roomName, roomDescription );

                // Raised only after RoomInfo has been rebuilt from a parsed reply.
                if( onReceivedGetRoomInfoEvent != null ) {
                    onReceivedGetRoomInfoEvent( RoomInfo );
                }
            } );
        }


        private void OnPresence( object i_xmppSender, PresenceEventArgs i_presenceEventArgs ) {
            // onBuildRoomPresence が指定されていれば実行する
            if( onBuildRoomPresence != null ) {
                // While the build check is pending, it consumes the presence, which is therefore
                // not counted as a participant.
                if( !onBuildRoomPresence( i_presenceEventArgs ) ) {
                    ExitRoom();
                }

                return;
            }

            // 通常処理

            Matrix.Xmpp.Muc.User.X statusList = i_presenceEventArgs.Presence.MucUser;

            if( statusList != null ) {
                // Reads the occupant's real JID from the MUC user item. This relies on the room
                // exposing real JIDs, which the build chain enables through whois set to anyone.
                string userId = statusList.Item.Jid.User;

                Role role = i_presenceEventArgs.Presence.MucUser.Item.Role;
                // Role none marks a departing occupant. For example, A joins (count 1), B joins
                // (count 2), then A leaves with role none (count 1).
                if( role != Role.None ) {
                    int currentCount = AddToParticipantIds( userId );

                    if( onEnterParticipantsEvent != null ) {
                        onEnterParticipantsEvent( roomJid, userId, currentCount );
                    }
                }
                else {
                    int currentCount = RemoveFromParticipantIds( userId );

                    if( onExitParticipantsEvent != null ) {
                        onExitParticipantsEvent( roomJid, userId, currentCount );
                    }
                }
            }
        }

        private void OnReceivedRoomMessage( object i_xmppSender, MessageEventArgs i_messageEventArgs ) {
            // Without listeners, no message data is built at all.
            if( onReceivedMessageEvent == null ) {
                return;
            }

            // Packages the stanza with the room's local part and the group category for listeners.
            RoomMessageData roomMessageData = new RoomMessageData
                                                  (
                                                      i_messageEventArgs.Message,
                                                      roomJid.User,
                                                      GroupCategory
                                                  );

            // Messages whose parsed text is null or empty are dropped, even when listeners exist.
            if( string.IsNullOrEmpty( roomMessageData.Message ) ) {
                return;
            }


            onReceivedMessageEvent( roomMessageData );
        }

        /// <summary>
        /// Returns 0 for a duplicate. With [a], adding a returns 0 and adding b returns 2.
        /// </summary>
        private int AddToParticipantIds( string i_userId ) {
            if( ParticipantIds.Contains( i_userId ) ) {
                return 0;
            }

            ParticipantIds.Add( i_userId );

            return ParticipantIds.Count;
        }

        /// <summary>
        /// Returns 0 for an unknown id. Removing the last member also returns 0, so callers cannot
        /// tell the two apart by count.
        /// </summary>
        private int RemoveFromParticipantIds( string i_userId ) {
            if( !ParticipantIds.Contains( i_userId ) ) {
                return 0;
            }

            ParticipantIds.Remove( i_userId );

            return ParticipantIds.Count;
        }

        #region トーク部屋生成
        //================================
        // トーク部屋生成処理
        //================================
        /// <summary>
        /// 即時ルームが作成された時に呼ばれる
        /// </summary>
        private void OnCallbackRequestInstantRoom( object i_xmppSender, IqEventArgs i_iqEventArgs ) {
            // Any non-result reply stops the chain. The build check has already been cleared, so
            // nothing retries.
            if( i_iqEventArgs.Iq.Type != IqType.Result ) {
                // 失敗したら何もしない
                return;
            }


            // ルーム設定を取得する
            mucManager.RequestRoomConfiguration( roomJid, OnCallbackRequestRoomComfiguration );
        }

        /// <summary>
        /// ルーム設定が取得されたら呼ばれる
        /// </summary>
        private void OnCallbackRequestRoomComfiguration( object i_xmppSender, IqEventArgs i_iqEventArgs ) {
            // A failed configuration fetch likewise ends the chain before anything is submitted.
            if( i_iqEventArgs.Iq.Type != IqType.Result ) {
                // 失敗したら何もしない
                return;
            }


            // ルーム設定を取得して書き換える
            OwnerQuery ownerQuery = i_iqEventArgs.Iq.Element<OwnerQuery>();

            // A result without an owner query element also ends the chain quietly.
            if( ownerQuery == null ) {
                return;
            }

            // The form returned by the server is reused and switched to submit, so fields not
            // touched below keep their server values.
            Data nodeData = ownerQuery.XData;
            nodeData.Type = FormType.Submit;

            // ルームを履歴に残す（ルーム再開後すぐに会話できるように）
            Field field_persistentroom = nodeData.GetField( "muc#roomconfig_persistentroom" );
            // Persistence keeps the room after occupants leave, so the conversation can resume
            // right away when rejoined.
            field_persistentroom.SetValueBool( true );

            // ルーム名を設定
            Field field_roomname = nodeData.GetField( "muc#roomconfig_roomname" );
            field_roomname.SetValue( RoomInfo.Name );

            // ルーム説明文を設定
            Field field_roomdesc = nodeData.GetField( "muc#roomconfig_roomdesc" );
            field_roomdesc.SetValue( RoomInfo.Description );

            // ルームへの招待を許可する
            Field field_allowinvites = nodeData.GetField( "muc#roomconfig_allowinvites" );
            // Allows occupants to invite others into the room.
            field_allowinvites.SetValue( true );

            // 入出力情報を、誰でも見えるようにする
            Field field_whois = nodeData.GetField( "muc#roomconfig_whois" );
            // Exposing real JIDs to anyone is what lets OnPresence read each occupant's user id.
            field_whois.SetValue( "anyone" );

            // 部屋作成者を役員にする
            Field field_roomadmins = nodeData.GetField( "muc#roomconfig_roomadmins" );
            // Adds the address this IQ result was sent to, which is this client's JID, alongside
            // any existing admins.
            field_roomadmins.AddValue( i_iqEventArgs.Iq.To );

            // admin を役員にして、管理できるようにする
            Field field_roomowners = nodeData.GetField( "muc#roomconfig_roomowners" );
            // SetValue replaces any server value here, unlike the AddValue call for admins above.
            field_roomowners.SetValue( $"{SUPER_USER_NAME}@chat.example" );


            // ルーム設定を更新する
            mucManager.SubmitRoomConfiguration( roomJid, nodeData, OnCallbackSubmitRoomConfiguration );
        }

        /// <summary>
        /// ルーム設定を更新した結果を取得する
        /// </summary>
        private void OnCallbackSubmitRoomConfiguration( object i_xmppSender, IqEventArgs i_iqEventArgs ) {
            // 一般会員に格下げする
            mucManager.RevokeMembership( roomJid, userId );

            // ルーム情報を取得する
            RequestGetRoomInfo();
        }
        #endregion
    }

    /// <summary>
    /// Holds handlers of the room's three event delegate types; nothing shown here attaches them to
    /// an XMPPRoom.
    /// </summary>
    public class XMPPRoomEvent {
        public XMPPRoom.ParticipantsDelegate OnEnterEvent {
            get;
            set;
        }

        public XMPPRoom.ParticipantsDelegate OnExitEvent {
            get;
            set;
        }

        public XMPPRoom.ReceivedGetRoomInfoDelegate OnReceivedGetRoomInfoEvent {
            get;
            set;
        }
    }
}
