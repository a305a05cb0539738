/*
 * Declares the contracts and value types that a Google Play Games layer is coded against. It
 * covers Android GMS result and callback interfaces, client interfaces for events, saved games and
 * video capture, listener interfaces for nearby connections, and enums whose numbers are set
 * explicitly. The client methods return void and report through Action callbacks that carry a
 * status enum with the result. Saved-game reads and commits take an ISavedGameMetadata, and the
 * open and fetch methods are what hand one back through their callbacks.
 */
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games.Stats;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Nearby;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Video;
using GooglePlayGames.Native.PInvoke;
using GooglePlayGames.OurUtils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
  /// <summary>
  /// Common base for result objects, so generic code can read a Status without knowing the concrete
  /// result type.
  /// </summary>
  public interface Result
  {
    Status getStatus();
  }
}

namespace Com.Google.Android.Gms.Common.Api
{
  /// <summary>
  /// The Result constraint guarantees onResult always receives something with getStatus.
  /// </summary>
  public interface ResultCallback<R> where R : Result
  {
    void onResult(R arg_Result_1);
  }
}

namespace Com.Google.Android.Gms.Games.Stats
{
  public interface Stats
  {
    /// <summary>
    /// Returns a PendingResult rather than the stats themselves, so the value only becomes
    /// available once that pending result completes.
    /// </summary>
    PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
  }
}

namespace Com.Google.Android.Gms.Games.Stats
{
  public interface Stats_LoadPlayerStatsResult : Result
  {
    PlayerStats getPlayerStats();
  }
}

namespace GooglePlayGames
{
  /// <summary>
  /// Reports progress for an ID and gets success or failure back through the bool callback instead
  /// of a return value.
  /// </summary>
  internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}

namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// ReadCacheOrNetwork is 0, so default(DataSource) selects it.
  /// </summary>
  public enum DataSource
  {
    ReadCacheOrNetwork = 0,
    ReadNetworkOnly = 1,
  }
}

namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// The values equal Android's Gravity constants; for example TOP (48) combined with
  /// CENTER_HORIZONTAL (1) by bitwise or gives 49.
  /// </summary>
  public enum Gravity
  {
    TOP = 48,
    BOTTOM = 80,
    LEFT = 3,
    RIGHT = 5,
    CENTER_HORIZONTAL = 1,
  }
}

namespace GooglePlayGames.BasicApi
{
  public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}

namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// Numbering starts at 1, so default(LeaderboardCollection), which is 0, is not a named member;
  /// the same holds for LeaderboardStart, LeaderboardTimeSpan and EventVisibility.
  /// </summary>
  public enum LeaderboardCollection
  {
    Public = 1,
    Social = 2,
  }
}

namespace GooglePlayGames.BasicApi
{
  public enum LeaderboardStart
  {
    TopScores = 1,
    PlayerCentered = 2,
  }
}

namespace GooglePlayGames.BasicApi
{
  public enum LeaderboardTimeSpan
  {
    Daily = 1,
    Weekly = 2,
    AllTime = 3,
  }
}

namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// Unknown is -1, so default(VideoCaptureMode) is File, not Unknown; likewise
  /// default(VideoQualityLevel) is SD.
  /// </summary>
  public enum VideoCaptureMode
  {
    Unknown = -1,
    File = 0,
    Stream = 1,
  }
}

namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// No member is 0, so default(VideoCaptureOverlayState) is an unnamed value rather than Unknown.
  /// </summary>
  public enum VideoCaptureOverlayState
  {
    Unknown = -1,
    Shown = 1,
    Started = 2,
    Stopped = 3,
    Dismissed = 4,
  }
}

namespace GooglePlayGames.BasicApi
{
  public enum VideoQualityLevel
  {
    Unknown = -1,
    SD = 0,
    HD = 1,
    XHD = 2,
    FullHD = 3,
  }
}

namespace GooglePlayGames.BasicApi.Events
{
  public enum EventVisibility
  {
    Hidden = 1,
    Revealed = 2,
  }
}

namespace GooglePlayGames.BasicApi.Events
{
  public interface IEventsClient
  {
    void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

    void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

    /// <summary>
    /// The step count is unsigned, so an event can only be incremented, never decremented.
    /// </summary>
    void IncrementEvent(string eventId, uint stepsToIncrement);
  }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
  public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}

namespace GooglePlayGames.BasicApi.Nearby
{
  public interface IDiscoveryListener
  {
    void OnEndpointFound(EndpointDetails discoveredEndpoint);

    void OnEndpointLost(string lostEndpointId);
  }
}

namespace GooglePlayGames.BasicApi.Nearby
{
  public interface IMessageListener
  {
    void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

    void OnRemoteEndpointDisconnected(string remoteEndpointId);
  }
}

namespace GooglePlayGames.BasicApi.Nearby
{
  public enum InitializationStatus
  {
    Success = 0,
    VersionUpdateRequired = 1,
    InternalError = 2,
  }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
  /// <summary>
  /// Receives both conflicting versions with their data, plus a resolver that the handler uses to
  /// pick or merge the outcome.
  /// </summary>
  public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData);
}

namespace GooglePlayGames.BasicApi.SavedGame
{
  public enum ConflictResolutionStrategy
  {
    UseLongestPlaytime = 0,
    UseOriginal = 1,
    UseUnmerged = 2,
    UseManual = 3,
    UseLastKnownGood = 4,
    UseMostRecentlySaved = 5,
  }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
  /// <summary>
  /// ChooseMetadata picks one existing version as it is, while ResolveConflict also supplies
  /// updated metadata and new data bytes.
  /// </summary>
  public interface IConflictResolver
  {
    void ChooseMetadata(ISavedGameMetadata chosenMetadata);

    void ResolveConflict(ISavedGameMetadata chosenMetadata, SavedGameMetadataUpdate metadataUpdate, byte[] updatedData);
  }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
  public interface ISavedGameClient
  {
    void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

    void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict, ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

    void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

    void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);

    /// <summary>
    /// Writes the data and the metadata changes together, and the callback returns the resulting
    /// metadata.
    /// </summary>
    void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

    void FetchAllSavedGames(DataSource source, Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);

    void Delete(ISavedGameMetadata metadata);
  }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
  public interface ISavedGameMetadata
  {
    bool IsOpen
    {
      get;
    }

    string Filename
    {
      get;
    }

    string Description
    {
      get;
    }

    string CoverImageURL
    {
      get;
    }

    TimeSpan TotalTimePlayed
    {
      get;
    }

    DateTime LastModifiedTimestamp
    {
      get;
    }
  }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
  /// <summary>
  /// Success is the only positive value and every error is negative, so a check for greater than
  /// zero separates success from failure.
  /// </summary>
  public enum SavedGameRequestStatus
  {
    Success = 1,
    TimeoutError = -1,
    InternalError = -2,
    AuthenticationError = -3,
    BadInputError = -4,
  }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
  /// <summary>
  /// InternalError and TimeoutError have swapped numbers compared with SavedGameRequestStatus (-1
  /// and -2 here), so the two enums must not be compared or cast by value.
  /// </summary>
  public enum SelectUIStatus
  {
    SavedGameSelected = 1,
    UserClosedUI = 2,
    InternalError = -1,
    TimeoutError = -2,
    AuthenticationError = -3,
    BadInputError = -4,
  }
}

namespace GooglePlayGames.BasicApi.Video
{
  public interface CaptureOverlayStateListener
  {
    void OnCaptureOverlayStateChanged(VideoCaptureOverlayState overlayState);
  }
}

namespace GooglePlayGames.BasicApi.Video
{
  public interface IVideoClient
  {
    void GetCaptureCapabilities(Action<ResponseStatus, VideoCapabilities> callback);

    void ShowCaptureOverlay();

    void GetCaptureState(Action<ResponseStatus, VideoCaptureState> callback);

    void IsCaptureAvailable(VideoCaptureMode captureMode, Action<ResponseStatus, bool> callback);

    /// <summary>
    /// This is the only synchronous query on the interface; the others answer through callbacks.
    /// </summary>
    bool IsCaptureSupported();

    void RegisterCaptureOverlayStateChangedListener(CaptureOverlayStateListener listener);

    void UnregisterCaptureOverlayStateChangedListener();
  }
}
