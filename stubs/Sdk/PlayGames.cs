// Stand-in for Stan's Android Native Play Games services (no Google servers here). Connects only when
// online (GAME_ONLINE=1). What the servers would keep lives in files of GAME_SERVICES_DIR:
// playgames_scores.txt ("leaderboard best" lines), playgames_achievements.txt (unlocked ids),
// playgames_snapshot_<name>.txt (a saved game's data). Answers come on the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayConnectionResult
{
    public GooglePlayConnectionResult(bool success) { IsSuccess = success; }
    public bool IsSuccess { get; }
}

public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
    public static GPConnectionState State { get; private set; }
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
    static GooglePlayConnection() { SdkStandIns.OnReset(() => { State = GPConnectionState.STATE_DISCONNECTED; ActionConnectionResultReceived = null; }); }

    internal static bool Connected => State == GPConnectionState.STATE_CONNECTED;

    public void Connect()
    {
        if (State != GPConnectionState.STATE_DISCONNECTED) return;
        State = GPConnectionState.STATE_CONNECTING;
        SdkStandIns.Later(() =>
        {
            bool ok = SdkStandIns.Online;
            State = ok ? GPConnectionState.STATE_CONNECTED : GPConnectionState.STATE_DISCONNECTED;
            SdkStandIns.Log("Play Games " + (ok ? "connected" : "connection failed: offline"));
            ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult(ok));
        });
    }
}

public enum GPAchievementState { STATE_UNLOCKED, STATE_REVEALED, STATE_HIDDEN }

public class GPAchievement
{
    public string Id;
    public GPAchievementState State;
}

public class GP_AchievementResult : Result
{
    public GP_AchievementResult(bool succeeded, string id) : base(succeeded) { achievementId = id; }
    public string achievementId;
}

public class GooglePlayManager : Singleton<GooglePlayManager>
{
    const string ScoresFile = "playgames_scores.txt", AchievementsFile = "playgames_achievements.txt";
    public static event Action<GP_AchievementResult> ActionAchievementUpdated;
    static GooglePlayManager() { SdkStandIns.OnReset(() => ActionAchievementUpdated = null); }

    static string[] Lines(string file) => (SdkStandIns.Read(file) ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries);

    // Achievements are read from their file at each use, so there is nothing to fetch.
    public void LoadAchievements() { }

    // Every id asked for is a revealed achievement until unlocked.
    public GPAchievement GetAchievement(string id) => new GPAchievement
    {
        Id = id, State = Lines(AchievementsFile).Contains(id) ? GPAchievementState.STATE_UNLOCKED : GPAchievementState.STATE_REVEALED
    };

    public void UnlockAchievementById(string id)
    {
        if (!GooglePlayConnection.Connected) return;
        if (!Lines(AchievementsFile).Contains(id)) SdkStandIns.Write(AchievementsFile, string.Join("\n", Lines(AchievementsFile).Append(id)) + "\n");
        SdkStandIns.Log("Play Games achievement unlocked: " + id);
        SdkStandIns.Later(() => ActionAchievementUpdated?.Invoke(new GP_AchievementResult(true, id)));
    }

    // Keeps the best score of each leaderboard.
    public void SubmitScoreById(string leaderboardId, long score)
    {
        if (!GooglePlayConnection.Connected) return;
        var best = Lines(ScoresFile).Select(l => l.Split(' ')).ToDictionary(f => f[0], f => long.Parse(f[1]));
        best[leaderboardId] = Math.Max(score, best.TryGetValue(leaderboardId, out long b) ? b : long.MinValue);
        SdkStandIns.Write(ScoresFile, string.Concat(best.Select(kv => kv.Key + " " + kv.Value + "\n")));
        SdkStandIns.Log("Play Games score " + score + " submitted to " + leaderboardId);
    }

    /// <summary>
    /// Only logs the stored best-score line for the leaderboard. Play Games would show its
    /// leaderboard screen.
    /// </summary>
    public void ShowLeaderBoardById(string leaderboardId)
    {
        SdkStandIns.Log("Play Games leaderboard " + leaderboardId + ": " + (Lines(ScoresFile).FirstOrDefault(l => l.StartsWith(leaderboardId + " ")) ?? "no score"));
    }

    /// <summary>
    /// Only logs the unlocked ids. Play Games would show its achievements screen.
    /// </summary>
    public void ShowAchievementsUI() { SdkStandIns.Log("Play Games achievements unlocked: " + string.Join(", ", Lines(AchievementsFile))); }
}

public class GP_SnapshotMeta
{
    public long LastModifiedTimestamp; // ms since 1970
}

public class GP_Snapshot
{
    public string stringData = string.Empty;
    public GP_SnapshotMeta meta = new GP_SnapshotMeta();
    internal string name;
}

public class GP_SpanshotLoadResult : Result
{
    public GP_SpanshotLoadResult(bool succeeded, GP_Snapshot snapshot) : base(succeeded) { Snapshot = snapshot; }
    public GP_Snapshot Snapshot { get; }
}

// Two versions of one saved game; this single store never has two, so it is never raised.
public class GP_SnapshotConflict
{
    public GP_Snapshot Snapshot, ConflictingSnapshot;
    public void Resolve(GP_Snapshot keep) { GooglePlaySavedGamesManager.Store(keep.name, keep.stringData); }
}

public class GooglePlaySavedGamesManager : Singleton<GooglePlaySavedGamesManager>
{
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded, ActionGameSaveResult;
    public static event Action<GP_SnapshotConflict> ActionConflict;
    static GooglePlaySavedGamesManager() { SdkStandIns.OnReset(() => { ActionGameSaveLoaded = ActionGameSaveResult = null; ActionConflict = null; }); }

    static string FileOf(string name) => "playgames_snapshot_" + name + ".txt";
    internal static void Store(string name, string data) { SdkStandIns.Write(FileOf(name), data); }

    // A missing snapshot opens as a new, empty one.
    static GP_Snapshot Open(string name)
    {
        string p = SdkStandIns.FilePath(FileOf(name));
        GP_Snapshot s = new GP_Snapshot { name = name, stringData = SdkStandIns.Read(FileOf(name)) ?? string.Empty };
        if (File.Exists(p)) s.meta.LastModifiedTimestamp = new DateTimeOffset(File.GetLastWriteTimeUtc(p)).ToUnixTimeMilliseconds();
        return s;
    }

    public void LoadSpanshotByName(string name)
    {
        bool ok = GooglePlayConnection.Connected;
        GP_Snapshot s = ok ? Open(name) : null;
        SdkStandIns.Later(() => ActionGameSaveLoaded?.Invoke(new GP_SpanshotLoadResult(ok, s)));
    }

    /// <summary>
    /// Only the name and data are kept; the description, cover image and played time are ignored.
    /// Play Games stores these in the snapshot's metadata.
    /// </summary>
    public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string data, long playedTime)
    {
        bool ok = GooglePlayConnection.Connected;
        if (ok) Store(name, data);
        SdkStandIns.Log("Play Games snapshot " + name + (ok ? " saved" : " not saved: not connected"));
        GP_Snapshot s = ok ? Open(name) : null;
        SdkStandIns.Later(() => ActionGameSaveResult?.Invoke(new GP_SpanshotLoadResult(ok, s)));
    }

    public void DeleteSpanshotByName(string name)
    {
        if (!GooglePlayConnection.Connected) return;
        File.Delete(SdkStandIns.FilePath(FileOf(name)));
        SdkStandIns.Log("Play Games snapshot " + name + " deleted");
    }

    // No one is there to pick a snapshot, so the list closes with nothing chosen.
    public void ShowSavedGamesUI(string title, int maxNumberOfSavedGamesToShow, bool allowAddButton, bool allowDelete)
    {
        SdkStandIns.Log("Play Games saved games list " + title + ": closed without a choice");
    }
}
