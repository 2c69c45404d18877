/*
 * Runs matchmaking as a persistent singleton state machine. SetCurrentState dispatches every
 * state, and most states make one HTTP call through HttpWebHelper whose callback picks the next
 * state. Login reads the Facebook session. A first registration then fetches the display name,
 * friends list and profile picture before posting RegisterUser, while a repeat registration posts
 * without the image. After a successful registration and socket connection the machine waits in
 * MMPING, which Update re-issues on a timer once an error has set retry. Ping replies fill the
 * sent and received request lists, invites and the opponent, and friends and global requests share
 * UsersList. With random matching on, join requests go out automatically and a bot opponent is
 * used after repeated pings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using SimpleJSON;
using Privador;
using MeldeLia;

/// <summary>
/// Awake keeps the first instance and destroys the GameObject of any later one. Start fetches an
/// HttpWebHelper from the same GameObject, and every HTTP call goes through it.
/// </summary>
public class MatchMaker : MonoBehaviour
{
	#region Enums

	/// <summary>
	/// The numeric order matters: OnJoinGame compares states with STARTGAME by value, so members
	/// declared before it (MMNONE through JOINREQUEST) count as still matchmaking. Inserting or
	/// reordering members changes that test.
	/// </summary>
	[SerializeField]
	public enum MMState
	{
        /// <summary>
        /// SetCurrentState logs a message when given MMNONE, and RetryCurrentState treats it as no
        /// saved state.
        /// </summary>
        MMNONE = 0,
		MMLOGIN,
		MMLOGINFAILED,
		MMREGISTER,
        MMQUICKREGISTER,
		MMPING,
		MMFRIENDS,
		MMGLOBAL,
		MMNETWORKERROR,
        JOINREQUEST,
        STARTGAME,
        PLAYGAME,
        LOGOUT,
        REJECTREQUEST,
        ACCEPTREQUEST,
        SMARTFOXCONNECTION,
        USEROCCUPIED,
        CLEARSENTREQUESTS,
        REQUESTFAILED
    }

    /// <summary>
    /// ONLINE marks users listed by the server and OFFLINE marks Facebook friends missing from it.
    /// ACCEPT, REJECT and WAITING come from the acceptStatus that OnPingSuccessful reads.
    /// </summary>
    public enum UserState
    {
        OFFLINE = 0,
        ONLINE,
        ACCEPT,
        REJECT,
        WAITING
    }

    public class FbUserDetails
    {
        public string id;
        public string name;
        public string profilePicUrl;
    }

    /// <summary>
    /// serverId is the server's numeric user id kept as a string; "-1" marks an offline friend
    /// added by AddOfflineFriends. profilePicData holds the "format#base64" text made by
    /// ConvertImageToString.
    /// </summary>
    public class UserDetails
    {
        public string serverId = string.Empty;
        public string localIp = string.Empty;
        public string externalIp = string.Empty;
        public int portNumber;
        public string displayName = string.Empty;
        public string facebookId = string.Empty;
        public string profilePicUrl = string.Empty;
        public string profilePicData = string.Empty;
        public UserState userState;
    }

	#endregion

    #region PublicVariables

    [SerializeField]
    public string rootUrl;

    public MMState currentState;

    public Texture2D profilePic;

    /// <summary>
    /// ConvertImageToString scales pictures to DP_SIZE by DP_SIZE pixels, and CreateDisplayPic
    /// loads raw data into a texture of that size, so both ends depend on the same value.
    /// </summary>
    public const int DP_SIZE = 32;

    #endregion

    #region PrivateVariables

    private float toastDurationGap = 3f;
    /// <summary>
    /// Seconds between Update's retry checks: pingTime in multiplayer mode and offlinePing
    /// otherwise.
    /// </summary>
    private float pingTime = 2f;
    private float offlinePing = 10f;
    private float timer;
    private float toastTimer;
    /// <summary>
    /// Counts ping replies received while random matching is on; once it reaches 6, the bot user
    /// becomes the opponent.
    /// </summary>
    private int pingCount;
    private int acceptCallCount;
    /// <summary>
    /// Saved by ShowNetworkError so that RetryCurrentState can run the failed state again.
    /// </summary>
    private MMState prevState;

    UserDetails userDetails = new UserDetails();
    List<UserDetails> usersList = new List<UserDetails>();

    public List<UserDetails> UsersList
    {
        get { return usersList; }
    }

    public UserDetails MyDetails
    {
        get { return userDetails; }
        set { userDetails = value; }
    }

    UserDetails opponentdetails;

    public UserDetails Opponentdetails
    {
        get { return opponentdetails; }
    }

    List<UserDetails> receivedDetails = new List<UserDetails>();
    List<UserDetails> sentDetails = new List<UserDetails>();
    /// <summary>
    /// Invite notices keyed by serverId. previousInvitaionsList remembers senders already noted, so
    /// each sender is added once until ResetPreviousInvitations clears it.
    /// </summary>
    Dictionary<string, string> invitesList = new Dictionary<string, string>();
    List<string> previousInvitaionsList = new List<string>();

    public List<UserDetails> ReceivedDetails
    {
        get { return receivedDetails; }
    }

    public List<UserDetails> SentDetails
    {
        get { return sentDetails; }
    }

    HttpWebHelper webHelper;

    bool isLoading;
    string profileRawData = string.Empty;

    public bool IsLoading
    {
        get { return isLoading; }
    }

    #endregion

    #region Data Variables

    /// <summary>
    /// PlayerPrefs key under which the encoded profile picture is cached; Start reads it back into
    /// userDetails.profilePicData.
    /// </summary>
    string profileKey = "Pr0Fil@P1C";
    List<FbUserDetails> facebookids = new List<FbUserDetails>();
    List<string> googleids = new List<string>();
    /// <summary>
    /// Server id of the other user for join, accept and reject calls; -1 means none, as set by
    /// Reset.
    /// </summary>
    int opponetId = -1;

	#endregion

	#region API Methods

    private static MatchMaker _instance = null;
    public static MatchMaker Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Marks which list request is current. Each list callback ignores a reply that doesn't match,
    /// so a late reply for the other list is dropped.
    /// </summary>
    bool isFriends;
    UnityAction<bool> friendsCallback;
    UnityAction<bool> globalCallback;

    #region My
    /// <summary>
    /// Restarts the whole login chain from MMLOGIN.
    /// </summary>
    public void OnLoginSuccessful()
    {
        allowFakeLogin = true;
        SetCurrentState(MMState.MMLOGIN);
    }

    public void ResetPreviousInvitations()
    {
        previousInvitaionsList.Clear();
    }

    public void Reset()
    {
        opponentdetails = null;
        opponetId = -1;
    }

    /// <summary>
    /// Clears the shared UsersList and the ping and invite counters before the request. Only the
    /// friends callback is kept, so a pending global callback is discarded. OnError sets retry and
    /// restarts Update's timer.
    /// </summary>
    public void GetFriendsList(UnityAction<bool> result)
    {
        pingCount = 0;
        numInvitationsSent = 0;
        globalCallback = null;
        friendsCallback = result;
        UsersList.Clear();
        OnError();
        SetCurrentState(MMState.MMFRIENDS);
    }

    /// <summary>
    /// The id is stored for the JOINREQUEST URL, and OnJoinGame later uses it to find the opponent.
    /// </summary>
    public void JoinRequest(int id)
    {
        opponetId = id;
        SetCurrentState(MMState.JOINREQUEST);
    }

    public void OnStartGame()
    { 
        SetCurrentState(MMState.PLAYGAME);
    }

    /// <summary>
    /// Mirrors GetFriendsList, but keeps only the global callback.
    /// </summary>
    public void GetGlobalList(UnityAction<bool> result)
    {
        pingCount = 0;
        numInvitationsSent = 0;
        friendsCallback = null;
        globalCallback = result;
        UsersList.Clear();
        OnError();
        SetCurrentState(MMState.MMGLOBAL);
    }

    /// <summary>
    /// Scales the texture in place to DP_SIZE square, then writes the TextureFormat number, a '#',
    /// and the base64 of the raw pixel bytes. For example, a texture whose format value is 4
    /// becomes "4#" followed by the base64 body. CreateDisplayPic reverses this.
    /// </summary>
    private string ConvertImageToString(Texture2D tex)
    {
        TextureScaler.scale(tex, DP_SIZE, DP_SIZE, FilterMode.Bilinear);
        byte[] bytes = tex.GetRawTextureData();
        return ((int)tex.format) + "#" + Convert.ToBase64String(bytes);
    }

    /// <summary>
    /// Runs during a first registration. A download error shows the network error and stops without
    /// registering. Otherwise the picture is cached if a texture came back, and _register runs
    /// either way.
    /// </summary>
    IEnumerator DownloadProfilePic(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (www.error != null && www.error.Length > 0)
        {
            ShowNetworkError();
        }
        else
        {
            if(www.texture)
            {
                // Copies the image into a new texture of the same size and format, without
                // mipmaps, before it is scaled and encoded.
                var tex = new Texture2D(www.texture.width, www.texture.height, www.texture.format, false);

                www.LoadImageIntoTexture(tex);

                profilePic = tex;

                userDetails.profilePicData = ConvertImageToString(tex);
                // Cached so that Start can restore the picture data on the next launch.
                PlayerPrefs.SetString(profileKey, userDetails.profilePicData);
            }

            _register();
        }
        
    }

    /// <summary>
    /// Does nothing until ShowNetworkError has saved a state.
    /// </summary>
    public void RetryCurrentState()
    {
        if (prevState != MMState.MMNONE)
        {
            SetCurrentState(prevState);
        }
    }

    /// <summary>
    /// Reverses ConvertImageToString. It returns null for empty data, a missing or leading '#', or
    /// a header that isn't an integer. The header is cast to TextureFormat, and the decoded bytes
    /// are loaded as raw data into a DP_SIZE square texture.
    /// </summary>
    public Sprite CreateDisplayPic(Vector3 pivot, string picdata)
    {
        if (string.IsNullOrEmpty(picdata))
        {
            return null;
        }

        var splitIndex = picdata.IndexOf('#');

        // splitIndex < 1 catches both a missing '#' (IndexOf returns -1) and an empty header
        // (index 0). For example, "#abc" gives 0 and returns null.
        if (splitIndex < 1 || picdata.Length <= splitIndex)
        {
            return null;
        }

        var header = picdata.Substring(0, splitIndex);
        var data = picdata.Substring(splitIndex + 1);

        int format;

        if (int.TryParse(header, out format))
        {
            Texture2D tex = new Texture2D(DP_SIZE, DP_SIZE, (TextureFormat)format, false, true);

            byte[] bytes = Convert.FromBase64String(data);

            tex.LoadRawTextureData(bytes);
            tex.Apply();

            var rect = new Rect(0f, 0f, tex.width, tex.height);
            return Sprite.Create(tex, rect, pivot);
        }

        return null;
    }

    bool allowFakeLogin;

    #endregion
    /// <summary>
    /// ACCEPTREQUEST and REJECTREQUEST send the same call, differing only in acceptStatus.
    /// </summary>
    public void RespondToRequest(int oppId, bool isAccept)
	{
        opponetId = oppId;
        SetCurrentState(isAccept ? MMState.ACCEPTREQUEST : MMState.REJECTREQUEST);
    }

    /// <summary>
    /// Does nothing until registration has set serverId.
    /// </summary>
    public void PingServer()
    {
        if (userDetails.serverId.Length > 0)
        {
            SetCurrentState(MMState.MMPING);
        }
    }

    #endregion

    #region Facebook Callbacks

    /// <summary>
    /// Second step of a first registration: stores the Facebook display name, then requests the
    /// friends list.
    /// </summary>
    void OnFacebookDisplayReceived(string dpname)
    {
        userDetails.displayName = dpname;
        PrivadorFb.GetInstance().GetFBFriendsList(OnFacebookFriendsReceived);
    }

    /// <summary>
    /// Rebuilds facebookids from the "data" array, storing each friend's id, name and picture URL,
    /// then downloads the user's own picture, which leads on to _register. A null parse or a
    /// missing "data" returns early, so registration does not continue.
    /// </summary>
    void OnFacebookFriendsReceived(string jsonData)
    {
        JSONNode node = JSON.Parse(jsonData);

        if (node == null)
        {
            return;
        }

        JSONNode friends = node["data"];

        if (friends == null)
        {
            return;
        }

        facebookids.Clear();

        for (int i = 0; i < friends.Count; i++)
        {
            FbUserDetails friend = new FbUserDetails();

            friend.id = friends[i]["id"].Value;
            friend.name = friends[i]["name"].Value;
            friend.profilePicUrl = PrivadorFb.GetInstance().GetImageUrlByID(friend.id);

            facebookids.Add(friend);
        }

        StartCoroutine(DownloadProfilePic(userDetails.profilePicUrl));

    }

    #endregion

    #region AutoSend Req

    int currentIndex;
    int numInvitationsSent;
    BotClient botClient;

    /// <summary>
    /// reset=true starts at index 0 and clears the counters; false moves one step on. It returns
    /// true while the index is inside UsersList and fewer than 6 invites are sent, otherwise false,
    /// which also stops auto sending. Each call sends at most one join request. An entry that is
    /// not online, or whose serverId isn't numeric, returns true without sending. Example:
    /// [offline, online "12"] with reset sends nothing; the next call with false sends a join to
    /// 12, and the count becomes 1.
    /// </summary>
    public bool StartAutoSendRequest(bool reset)
    {
        if (reset)
        {
            autoSendRequests = true;
            currentIndex = 0;
            numInvitationsSent = 0;
            pingCount = 0;
        }
        else
        {
            currentIndex++;
        }

        if (currentIndex < UsersList.Count && numInvitationsSent < 6)
        {
            if (UsersList[currentIndex].userState == UserState.ONLINE )
            {
                int userId = -1;

                if (int.TryParse(UsersList[currentIndex].serverId, out userId))
                {
                    // serverId "-1" marks an offline friend from AddOfflineFriends, so the walk
                    // recurses to the next index.
                    if (userId == -1)
                    {
                        Debug.Log("SENDING REQUEST TO : " + UsersList[currentIndex].serverId + "Current Index : " + currentIndex);

                        return StartAutoSendRequest(false);
                    }
                    Debug.Log("SENDING REQUEST TO : " + UsersList[currentIndex].serverId + "Current Index : " + currentIndex);

                    bool isFacebookFriend = false;

                    for (int i = 0; i < facebookids.Count; i++)
                    {
                        if (facebookids[i].id.Equals(UsersList[currentIndex].facebookId))
                        {
                            isFacebookFriend = true;
                        }
                    }

                    // A Facebook friend is passed over like an offline friend; anyone else gets one
                    // request, counted once.
                    if (isFacebookFriend)
                    {
                        return StartAutoSendRequest(false);
                    }

                    JoinRequest(userId);
                    // Only requests actually sent count toward the limit of six.
                    numInvitationsSent++;
                }
            }

            return true;
        }

        autoSendRequests = false;
        return false;
    }

    #endregion

    #region Internal

    /// <summary>
    /// Fails when there is no Facebook session. Otherwise it records the local IP, Facebook id and
    /// picture URL; the display name is fetched later in MMREGISTER.
    /// </summary>
    bool OnLogin()
    {
        if (!PrivadorFb.GetInstance().IsLoggedIn())
        {
            return false;
        }

        userDetails.localIp = Network.player.ipAddress;

        string id = PrivadorFb.GetInstance().GetFBId();
        userDetails.profilePicUrl = PrivadorFb.GetInstance().GetImageURl();

        userDetails.facebookId = id;

        return true;
    }

    /// <summary>
    /// Posts RegisterUser with the device id, display name, private IP, Facebook id and the port
    /// from NetworkEventManager. Both request lists are cleared first. OnRegisterSuccessful handles
    /// the reply.
    /// </summary>
    void _register()
    {
        userDetails.portNumber = SingleTon<NetworkEventManager>.Instance.LocalPort;

        sentDetails.Clear();
        receivedDetails.Clear();

        string postUrl = rootUrl + "/RegisterUser";

        Dictionary<string, string> postParams = new Dictionary<string, string>();
        postParams.Add("uniqueId", SystemInfo.deviceUniqueIdentifier);
        postParams.Add("displayName", userDetails.displayName);
        postParams.Add("privateIp", userDetails.localIp);
        postParams.Add("facebookId", userDetails.facebookId);
        postParams.Add("portNum", userDetails.portNumber.ToString());
        postParams.Add("currentVersion", "5");
        postParams.Add("minVersion", "5");

        // The picture is uploaded only during a full MMREGISTER; MMQUICKREGISTER sends an empty
        // image string.
        if (currentState == MMState.MMREGISTER)
        {
            postParams.Add("imageString", userDetails.profilePicData);
        }
        else
        {
            postParams.Add("imageString", string.Empty);
        }

        webHelper.Post(postUrl, postParams, OnRegisterSuccessful);
    }

    /// <summary>
    /// Clears isLoading, records the state, then starts that state's work. States without a case,
    /// such as STARTGAME, PLAYGAME, MMNETWORKERROR and REQUESTFAILED, only change currentState for
    /// other code to read. Several cases recurse, so the final currentState can differ from the
    /// argument.
    /// </summary>
    public void SetCurrentState(MMState state)
    {
        if(state == MMState.MMNONE)
        {
            Debug.Log("WRONG");
        }

        isLoading = false;
        currentState = state;

        switch (state)
        {
            // With no Facebook session the state goes to MMLOGINFAILED. With a serverId already
            // known it goes to MMQUICKREGISTER, which posts again without the image. Otherwise it
            // goes to MMREGISTER for the full registration.
            case MMState.MMLOGIN:

                sentDetails.Clear();
                receivedDetails.Clear();

                if (OnLogin() == false)
                {
                    SetCurrentState(MMState.MMLOGINFAILED);
                }
                else
                {
                    if(userDetails.serverId.Length > 0)
                    {
                        SetCurrentState(MMState.MMQUICKREGISTER);
                    }
                    else
                    {
                        SetCurrentState(MMState.MMREGISTER);
                    }
                }

                break;

            case MMState.MMREGISTER:
                PrivadorFb.GetInstance().GetUserDetails(OnFacebookDisplayReceived);
                break;

            case MMState.MMQUICKREGISTER:
                _register();
                break;

            case MMState.MMPING:

                // OnPingSuccessful reads the reply; Update repeats this state while retry is set.
                string pingUrl = rootUrl + "/GetJoinRequests?userId=" + userDetails.serverId.ToString();
                webHelper.Get(pingUrl,OnPingSuccessful);
                break;

            case MMState.MMFRIENDS:

                string friendIds = string.Empty;

                isFriends = true;

                // Sends "-1" when there are no Facebook friends; otherwise the ids are joined with
                // commas. For example, ids 11 and 22 give "11,22".
                if (facebookids.Count == 0)
                {
                    friendIds = "-1";
                }
                else
                {
                    for (int i = 0; i < facebookids.Count; i++)
                    {
                        if (friendIds.Length > 0)
                        {
                            friendIds += ",";
                        }

                        friendIds += facebookids[i].id;
                    }
                }

                // Set after the recursive cases have run, because SetCurrentState clears isLoading
                // on entry; OnFriendsListReceived clears it again.
                isLoading = true;

                string friendUrl = rootUrl + "/GetServers?userId=" + userDetails.serverId + "&&friendIds=" + friendIds;

                webHelper.Get(friendUrl, OnFriendsListReceived);
                break;

            case MMState.MMGLOBAL:
               
                isFriends = false;
                isLoading = true;

                // An empty friendIds asks for the global list instead of friends.
                string globalUrl = rootUrl + "/GetServers?userId=" + userDetails.serverId + "&&friendIds=";

                webHelper.Get(globalUrl, OnGlobalListReceived);

                break;

            case MMState.JOINREQUEST:
                string joinReqUrl = rootUrl + "/JoinGame?userId=" + userDetails.serverId + "&&hostUserId=" + opponetId;

                webHelper.Get(joinReqUrl, OnJoinGame);
                break;

            case MMState.LOGOUT:

                // Without a serverId there is nothing to log out, so the state goes straight to
                // MMNONE, which only logs.
                if (userDetails.serverId.Length > 0)
                {
                    string logoutUrl = rootUrl + "/Logout?userId=" + userDetails.serverId;
                    webHelper.Get(logoutUrl, OnLogOut);
                }
                else
                {
                    SetCurrentState(MMState.MMNONE);
                }

                break;

            case MMState.REJECTREQUEST:
                // acceptStatus 2 rejects, matching the value that OnPingSuccessful reads as
                // REJECT.
                string rejectReqUrl = rootUrl + "/RespondToJoinRequest?userId=" + userDetails.serverId + "&&clientUserId=" + opponetId + "&&acceptStatus=2";

                webHelper.Get(rejectReqUrl, OnRejectRequest);
                break;

            case MMState.ACCEPTREQUEST:
                // acceptStatus 1 accepts, matching the value that OnPingSuccessful reads as
                // ACCEPT.
                string acceptReqUrl = rootUrl + "/RespondToJoinRequest?userId=" + userDetails.serverId + "&&clientUserId=" + opponetId + "&&acceptStatus=1";

                webHelper.Get(acceptReqUrl, OnAcceptRequest);
                break;

            case MMState.SMARTFOXCONNECTION:
                // OnLoginToSFXServer then moves to MMPING on success or to MMLOGINFAILED on
                // failure.
                SingleTon<NetworkEventManager>.Instance.CreateSocket(userDetails.serverId, OnLoginToSFXServer);
                break;
        }
    }

    /// <summary>
    /// Skipped before registration; the reply is parsed, but no state change follows.
    /// </summary>
    public void ClearRequests()
    {
        if (userDetails.serverId.Length > 0)
        {
            string pingUrl = rootUrl + "/ClearSentRequests?userId=" + userDetails.serverId;
            webHelper.Get(pingUrl, OnClearSentRequests);
        }
    }
    #endregion

    #region Unity

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        // Only the surviving instance reaches this line, so it alone persists across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Gets webHelper and the bot client before starting login, because the login chain later uses
    /// both. The cached picture string is restored first.
    /// </summary>
    void Start()
	{
        webHelper = GetComponent<HttpWebHelper>();
        botClient = new BotClient();
        userDetails.profilePicData = PlayerPrefs.GetString(profileKey, string.Empty);
        SetCurrentState(MMState.MMLOGIN);
	}

    /// <summary>
    /// The bot is recognised by its serverId, which BotClient.GetUser supplies when the bot
    /// fallback is taken.
    /// </summary>
    public bool IsBot()
    {
        if(opponentdetails != null && opponentdetails.serverId.Equals(BotClient.BOT_USER))
        {
            return true;
        }

        return false;
    }

    public void RaiseBotMessage(string msg, string data, int index = -1)
    {
        if (botClient != null)
        {
            botClient.OnMessageReceived(msg, data, index);
        }
    }

    /// <summary>
    /// Runs the bot while the opponent is the bot user. Every pingTime or offlinePing seconds it
    /// re-issues MMPING if retry is set. For example, in multiplayer with retry set and state
    /// MMPING, a new GetJoinRequests call goes out about every 2 seconds.
    /// </summary>
    void Update()
	{
        timer += Time.deltaTime;

        if (botClient!= null && IsBot())
        {
            botClient.Update();
        }

        if (timer > (SingleTon<GameManager>.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer  ? pingTime : offlinePing))
        {
            timer = 0;
            
            if (retry && currentState == MMState.MMPING)
            {
                SetCurrentState(currentState);
            }
        }
    }
    #endregion

    #region Internal Callbacks

    /// <summary>
    /// Success clears the opponent and returns to pinging; a failure goes to REQUESTFAILED.
    /// </summary>
    void OnRejectRequest(bool result, string text)
    {
        Debug.Log("Reject Response");
        if (result)
        {
            opponentdetails = null;
            SetCurrentState(MMState.MMPING);
        }
        else
        {
            SetCurrentState(MMState.REQUESTFAILED);
        }
    }

    void OnClearSentRequests(bool result, string text)
    {
        if (result)
        {
            JSONNode root = JSON.Parse(text);

            if (root != null)
            {
                bool success = root["success"].AsBool;
            }
        }
    }

    /// <summary>
    /// A transport failure goes to REQUESTFAILED, and a successful reply starts the game through
    /// StartGameOnReceived. failCode 1 goes to USEROCCUPIED and 2 to REQUESTFAILED. Any other code,
    /// or a body that doesn't parse, leaves the state at ACCEPTREQUEST.
    /// </summary>
    void OnAcceptRequest(bool result, string text)
    {
        if (result)
        {
            JSONNode root = JSON.Parse(text);

            if (root != null)
            {
                bool success = root["success"].AsBool;
                int failCode = root["failCode"].AsInt;

                if (success)
                {
                    StartGameOnReceived();
                }
                else
                {
                    switch (failCode)
                    {
                        case 1:
                            SetCurrentState(MMState.USEROCCUPIED);
                            break;
                        case 2:
                            SetCurrentState(MMState.REQUESTFAILED);
                            break;
                    }
                }
            }
        }
        else
        {
            SetCurrentState(MMState.REQUESTFAILED);
        }
    }

    /// <summary>
    /// Ends in MMLOGINFAILED whatever the result.
    /// </summary>
    void OnLogOut(bool result, string text)
    {
        SetCurrentState(MMState.MMLOGINFAILED);
    }

    /// <summary>
    /// On success it stores both addresses and clears retry; a failure sets retry through OnError.
    /// </summary>
    void OnExternalIpReceived(bool result, string text)
    {
        if (result)
        {
            userDetails.externalIp = text;
            userDetails.localIp = Network.player.ipAddress;

            retry = false;
        }
        else
        {
            OnError();
        }
    }
    
    /// <summary>
    /// Returns an empty string when no entry in UsersList has that serverId.
    /// </summary>
    private string GetUserProfilePicDataById(string id)
    {
        for (int i = 0; i < UsersList.Count; i++)
        {
            if (UsersList[i].serverId.Equals(id))
            {
                return UsersList[i].profilePicData;
            }
        }

        return string.Empty;
    }

    int messagesReceivedCount;

    /// <summary>
    /// Rebuilds sentDetails and receivedDetails from the "sent" and "received" arrays. A sent
    /// request with acceptStatus 1 makes that user the opponent and moves to STARTGAME. Received
    /// requests count as ACCEPT unless their status is 2. A transport failure sets retry through
    /// OnError.
    /// </summary>
    void OnPingSuccessful(bool result, string text)
    {
        if (result)
        {
            JSONNode root = JSON.Parse(text);
            
            if (root != null)
            {
                JSONNode received = root["received"];
                JSONNode sent = root["sent"];

                messagesReceivedCount = received.Count;

                sentDetails.Clear();

                for (int i = 0; i < sent.Count; i++)
                {
                    JSONNode node = sent[i];
                    UserDetails details = new UserDetails();

                    details.serverId = (string)node["userId"];
                    details.displayName = (string)node["displayName"];
                    details.externalIp = (string)node["publicIp"];
                    details.localIp = (string)node["privateIp"];

                    // A missing or non-numeric port falls back to 8080.
                    if (int.TryParse((string)node["portNum"], out details.portNumber) == false)
                    {
                        details.portNumber = 8080;
                    }

                    int accept = -1;

                    // Sent requests stay WAITING unless acceptStatus parses to 1 or 2.
                    details.userState = UserState.WAITING;

                    if (int.TryParse((string)node["acceptStatus"], out accept))
                    {
                        switch (accept)
                        {
                            case 1:
                                details.userState = UserState.ACCEPT;
                                break;
                            case 2:
                                details.userState = UserState.REJECT;
                                break;
                            default:
                                break;
                        }
                    }

                    if (details.userState == UserState.ACCEPT)
                    {
                        details.profilePicData = GetUserProfilePicDataById(details.serverId);
                        opponentdetails = details;

                        // Start Game
                        SingleTon<NetworkEventManager>.Instance.SetRandomStadium();
                        SetCurrentState(MMState.STARTGAME);
                    }

                    sentDetails.Add(details);
                }

                receivedDetails.Clear();

                for (int i = 0; i < received.Count; i++)
                {
                    JSONNode node = received[i];
                    int userId = -1;
                    int.TryParse((string)node["userId"], out userId);
                    UserDetails details = new UserDetails();

                    details.serverId = (string)node["userId"];
                    details.displayName = (string)node["displayName"];
                    details.externalIp = (string)node["publicIp"];
                    details.localIp = (string)node["privateIp"];
                    if (int.TryParse((string)node["portNum"], out details.portNumber) == false)
                    {
                        details.portNumber = 8080;
                    }
                    int accept = -1;
                    // Received requests start as ACCEPT, and only status 2 changes them to REJECT.
                    details.userState = UserState.ACCEPT;

                    if (int.TryParse((string)node["acceptStatus"], out accept))
                    {
                        if (accept == 2)
                        {
                            details.userState = UserState.REJECT;
                        }
                    }

                    receivedDetails.Add(details);

                    if (details.userState == UserState.ACCEPT)
                    {

                        bool isFacebookFriend = false;

                        for (int fi = 0; fi < facebookids.Count;fi++)
                        {
                            if(facebookids[fi].id.Equals(details.serverId))
                            {
                                isFacebookFriend = true;
                                break;
                            }
                        }
                        
                        bool isGlobalUser = false;

                        for (int gi = 0; gi < usersList.Count; gi++)
                        {
                            if (usersList[gi].serverId.Equals(details.serverId))
                            {
                                isGlobalUser = true;
                                break;
                            }
                        }

                        // With random matching on while pinging, the first acceptable received
                        // request is answered at once. Otherwise the sender is queued in
                        // invitesList once.
                        if (AllowRandowUser && (currentState == MMState.MMPING))
                        {
                            Debug.Log("Responding To User : " + userId);
                            RespondToRequest(userId, true);
                            // The break ends the received loop, so later entries are not added on
                            // this ping. RespondToRequest has already moved the state to
                            // ACCEPTREQUEST, so the ping counter below is skipped.
                            break;
                        }
                        else
                        {
                            if (previousInvitaionsList.Contains(details.serverId) == false && invitesList.ContainsKey(details.serverId) == false)
                            {
                                invitesList.Add(details.serverId, details.displayName + " has sent an invitaion");
                                previousInvitaionsList.Add(details.serverId);
                            }
                        }
                    }

                    // Keeps the opponent's details current when the tracked user appears among the
                    // received requests.
                    if (userId == opponetId)
                    {
                        opponentdetails = details;
                    }
                }
            }

            // Counts replies during random matching. On the seventh such reply, when pingCount is
            // already 6, the bot user becomes the opponent and QuickStart moves to STARTGAME.
            if (AllowRandowUser && (currentState == MMState.MMPING))
            {
                Debug.Log("CurrentAttempt: " + pingCount);
                if (pingCount >= 6)
                {
                    opponentdetails = botClient.GetUser();

                    QuickStart(true);
                }
                else
                {
                    pingCount++;
                }
            }
        }
        else
        {
            OnError();
        }
    }

    /// <summary>
    /// Saves the current state first so that RetryCurrentState can repeat it.
    /// </summary>
    void ShowNetworkError()
    {
        prevState = currentState;
        SetCurrentState(MMState.MMNETWORKERROR);
    }

    /// <summary>
    /// Success requires a numeric userId in the reply; the public IP and server id are stored, the
    /// user is marked ONLINE, and the socket connection starts. Any other outcome logs the body and
    /// shows the network error.
    /// </summary>
    void OnRegisterSuccessful(bool result, string text)
    {
        bool isSuccessFul = false;

        if (result)
        {
            JSONNode root = JSON.Parse(text);
            
            if (root != null)
            {
                String userIdStr = (string)root["userId"];

                int userId = -1;

                if (int.TryParse(userIdStr, out userId))
                {
                    userDetails.externalIp = (string)root["publicIp"];
                    userDetails.serverId = userId.ToString();
                    userDetails.userState = UserState.ONLINE;

                    isSuccessFul = true;

                    SetCurrentState(MMState.SMARTFOXCONNECTION);
                }
            }
        }

        if (!isSuccessFul)
        {
            Debug.Log(text);
            ShowNetworkError();
        }
    }

    void OnLoginToSFXServer(bool isResult)
    {
        if (isResult)
        {
            SetCurrentState(MMState.MMPING);
        }
        else
        {
            SetCurrentState(MMState.MMLOGINFAILED);
        }
    }

    /// <summary>
    /// The isBot argument is not read. STARTGAME is entered only when an opponent is set.
    /// </summary>
    private void QuickStart(bool isBot)
    {
        if (opponentdetails != null)
        {
            SetCurrentState(MMState.STARTGAME);
        }
    }

    /// <summary>
    /// Returns early if the game is already starting. Otherwise it looks up opponetId in
    /// receivedDetails and takes the picture data from UsersList. With no match, opponentdetails
    /// stays null and QuickStart leaves the state unchanged.
    /// </summary>
    void StartGameOnReceived()
    {
        if (currentState == MMState.STARTGAME)
        {
            return;
        }

        opponentdetails = null;

        for (int i = 0; i < receivedDetails.Count; i++)
        {
            if (receivedDetails[i].serverId.Equals(opponetId.ToString()))
            {
                opponentdetails = receivedDetails[i];
                opponentdetails.profilePicData = GetUserProfilePicDataById(opponentdetails.serverId);
                break;
            }
        }

        QuickStart(false);
    }

    /// <summary>
    /// If StartAutoSendRequest returns true, the state goes to MMPING only when it is no longer
    /// JOINREQUEST. When random matching is off, or the candidates or the six-invite limit run out,
    /// it returns to MMPING.
    /// </summary>
    void ResendAuto()
    {
        Debug.Log("Send Response Again... ");
        if (AllowRandowUser && StartAutoSendRequest(false))
        {
            if (currentState != MMState.JOINREQUEST)
            {
                SetCurrentState(MMState.MMPING);
            }
        }
        else
        {
            SetCurrentState(MMState.MMPING);
        }
    }

    /// <summary>
    /// A transport failure goes to REQUESTFAILED. A successful reply tries to start the game and
    /// resends if STARTGAME wasn't reached. A failed or unparsable reply resends only while the
    /// state is still matchmaking.
    /// </summary>
    void OnJoinGame(bool result, string text)
    {
        Debug.Log("Response Received .. ");
        if (result)
        {
            JSONNode root = JSON.Parse(text);

            if (root != null)
            {
                bool success = root["success"].AsBool;

                if (success)
                {
                    StartGameOnReceived();

                    if (currentState != MMState.STARTGAME)
                    {
                        ResendAuto();
                    }
                    return;
                }
                else
                {
                    // Ordinal test on MMState: for example, JOINREQUEST (9) is below STARTGAME
                    // (10), so it resends, while PLAYGAME and later states do not.
                    if ((int)currentState < (int)MMState.STARTGAME)
                    {
                        ResendAuto();
                    }

                    return;
                }
            }
            else
            {
                Debug.Log("Went Wrong Response Received ");
                if ((int)currentState < (int)MMState.STARTGAME)
                {
                    ResendAuto();
                }
                return;
            }
        }
        Debug.Log("Response Received FALSE");
        SetCurrentState(MMState.REQUESTFAILED);
    }

    int IndexOfUserByFBID(string facebookId)
    {
        for (int i = 0; i < UsersList.Count; i++)
        {
            if (UsersList[i].facebookId.Equals(facebookId))
            {
                return i;
            }
        }
        return -1;
    }

    int IndexOfUser(string serverId)
    {
        for (int i = 0; i < UsersList.Count; i++)
        {
            if (UsersList[i].serverId.Equals(serverId))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Expects a JSON array of users. Unknown serverIds are appended as ONLINE with name, picture
    /// string and Facebook id, while known ones are only marked ONLINE, so repeated replies don't
    /// duplicate entries. Returns false only when parsing yields null.
    /// </summary>
    bool ParseJson(string text)
    {
        JSONNode root = JSON.Parse(text);

        if (root == null)
        {
            return false;
        }

        for (int i = 0; i < root.Count; i++)
        {
            UserDetails details = new UserDetails();
            JSONNode node = root[i];

            details.serverId = (string)node["userId"];

            int existPos = IndexOfUser(details.serverId);

            if (existPos == -1)
            {
                details.displayName = (string)node["displayName"];
                details.profilePicData = (string)node["imageString"];
                details.facebookId = (string)node["facebookId"];
                details.userState = UserState.ONLINE;
                UsersList.Add(details);
            }
            else
            {
                UsersList[existPos].userState = UserState.ONLINE;
            }
        }

        return true;
    }

    /// <summary>
    /// Dropped when a friends request is current. On success the callback runs once and is cleared.
    /// A transport failure returns to MMPING without calling back, and an unparsable body does
    /// neither.
    /// </summary>
    void OnGlobalListReceived(bool result, string text)
    {
        if (isFriends)
            return;

        isLoading = false;
        if (result)
        {
            if (ParseJson(text))
            {
                if (globalCallback != null)
                {
                    globalCallback.Invoke(result);
                    globalCallback = null;
                }
            }
        }
        else
        {
            SetCurrentState(MMState.MMPING);
        }
    }

    /// <summary>
    /// Appends each Facebook friend whose id is not yet in UsersList as OFFLINE, with serverId "-1"
    /// and the Facebook picture URL in place of picture data.
    /// </summary>
    void AddOfflineFriends()
    {
        for (int i = 0; i < facebookids.Count; i++)
        {
            bool isPresent = false;

            for (int j = 0; j < UsersList.Count; j++)
            {
                if (facebookids[i].id.Equals(UsersList[j].facebookId))
                {
                    isPresent = true;
                }
            }

            if (isPresent == false)
            {
                UserDetails details = new UserDetails();

                details.serverId = "-1";
                details.displayName = facebookids[i].name;
                details.profilePicUrl = facebookids[i].profilePicUrl;
                details.facebookId = facebookids[i].id;
                details.userState = UserState.OFFLINE;
                int existPos = IndexOfUserByFBID(details.facebookId);

                if (existPos == -1)
                {
                    UsersList.Add(details);
                }
            }
        }
    }

    /// <summary>
    /// Dropped when a global request is current. Offline friends are appended only after a
    /// successful parse, and any failure returns to MMPING without calling back.
    /// </summary>
    void OnFriendsListReceived(bool result, string text)
    {
        if (!isFriends)
            return;
        isLoading = false;
        if (result && ParseJson(text))
        {
            AddOfflineFriends();
            if (friendsCallback != null)
            {
                friendsCallback.Invoke(result);
                friendsCallback = null;
            }
        }
        else
        {
            SetCurrentState(MMState.MMPING);
        }
    }

    /// <summary>
    /// Sets retry and restarts Update's timer, so the next MMPING re-issue waits a full interval.
    /// </summary>
    void OnError()
    {
        retry = true;
        timer = 0;
    }
    #endregion

    public string[] dummyFriends;
    bool retry;
    bool autoSendRequests;
    BotClient bot;

    /// <summary>
    /// Enables random matching: auto-accepting a received request while pinging, resending auto
    /// requests after join replies, and the bot fallback after repeated pings.
    /// </summary>
    public bool AllowRandowUser
    {
        get
        {
            return allowRandowUser;
        }
        set
        {
            allowRandowUser = value;
        }
    }

    bool allowRandowUser;
}
