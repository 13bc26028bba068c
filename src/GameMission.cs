/*
 * Represents one mission as a target value plus a kind, and measures it against the live counters
 * and flags of a PlayerState. The constructor stores the state and target; for CollectThings it
 * also writes the patch requirement to the shared GameController. GetMissionProgress returns a
 * fraction measured from a caller-supplied baseline. HasFinishMission compares the absolute
 * counter with the target, or returns a flag for the use-once kinds. Neither method caches
 * anything, so each call reflects the player's current counters.
 */
using UnityEngine;

[System.Serializable]
public class GameMission
{
    /// <summary>
    /// The kind chooses which PlayerState counter or flag both methods read.
    /// </summary>
    public GameMissionID currentMission;
    /// <summary>
    /// Target value: counters must reach it to finish, and it is the end point of the progress
    /// fraction.
    /// </summary>
    public int numInt;
    public float numFloat; 
	
    /// <summary>
    /// Read on every call; the mission keeps no progress count of its own.
    /// </summary>
    PlayerState playerState;

    public GameMission(PlayerState ps, GameMissionID mission, int num, int missionPatch = 0)
    {
        playerState = ps;
        currentMission = mission;
        numInt = num;
        
        // Only CollectThings writes missionPatch to GameController.instance.patchNeedForMission;
        // other kinds leave that value as it was.
        if (mission == GameMissionID.CollectThings )
        {
            GameController.instance.patchNeedForMission = missionPatch;
        }
    }

    /// <summary>
    /// Progress is (counter - preMissionNum) / (numInt - preMissionNum). For example, baseline 10,
    /// target 30 and coin 20 give (20-10)/(30-10) = 0.5. The result is not clamped, so it can drop
    /// below 0 or go above 1. If numInt equals preMissionNum, the float division yields infinity or
    /// NaN.
    /// </summary>
    public float GetMissionProgress(int preMissionNum)
    {
        switch (this.currentMission)
        {
            case GameMissionID.CollectThings:
                return (float)(playerState.currentMissionPatch - preMissionNum) / (float)(numInt - preMissionNum);
            case GameMissionID.SuccessBuilding:
                return (float)(playerState.buildingCnt - preMissionNum) / (float)(numInt - preMissionNum);
            case GameMissionID.CollectCoins:
                return (float)(playerState.coin - preMissionNum) / (float)(numInt - preMissionNum);
            case GameMissionID.ShootTarget:
                return (float)(playerState.shootCnt - preMissionNum) / (float)(numInt - preMissionNum);
            case GameMissionID.GetScore:
                return (float)(playerState.score - preMissionNum) / (float)(numInt - preMissionNum);
            case GameMissionID.GetSuperPower:
                return (float)(playerState.superFlyCnt - preMissionNum) / (float)(numInt - preMissionNum);
            case GameMissionID.GetMagnet:
                return (float)(playerState.magnetCnt - preMissionNum) / (float)(numInt - preMissionNum);
            case GameMissionID.GetDoubleScore:
                return (float)(playerState.doubleScoreCnt - preMissionNum) / (float)(numInt - preMissionNum);
            case GameMissionID.GetDoubleJump:
                return (float)(playerState.doubleJumpCnt - preMissionNum) / (float)(numInt - preMissionNum);
            case GameMissionID.DoJump:
                return (float)(playerState.jumpCnt - preMissionNum) / (float)(numInt - preMissionNum);
            case GameMissionID.JumpOver:
                return (float)(playerState.jumpOverCnt - preMissionNum) / (float)(numInt - preMissionNum);
            case GameMissionID.DoTrick:
                return (float)(playerState.trickCnt - preMissionNum) / (float)(numInt - preMissionNum);
            // Missions with no counter (distance, one-off uses) always report zero progress.
            default:
                return 0;
        }
    }

    /// <summary>
    /// Counter kinds finish when the absolute counter reaches numInt, with no baseline. A mission
    /// whose counter already met the target at the start is therefore finished at once.
    /// </summary>
    public bool HasFinishMission()
    {
        switch (this.currentMission)
        {
            case GameMissionID.CollectThings:
                if (playerState.currentMissionPatch >= numInt) return true;
                break;
            // FlyDistance breaks out to the final false, so this method never reports it finished.
            case GameMissionID.FlyDistance:
                break;
            case GameMissionID.SuccessBuilding:
                if (playerState.buildingCnt >= numInt) return true;
                break;
            case GameMissionID.DoTrick:
                if (playerState.trickCnt >= numInt) return true;
                break;
            case GameMissionID.CollectCoins:
                if (playerState.coin >= numInt) return true;
                break;
            case GameMissionID.ShootTarget:
                if (playerState.shootCnt >= numInt) return true;
                break;
            case GameMissionID.GetScore:
                if (playerState.score >= numInt) return true;
                break;
            case GameMissionID.GetSuperPower:
                if (playerState.superFlyCnt >= numInt) return true;
                break;
            case GameMissionID.GetMagnet:
                if (playerState.magnetCnt >= numInt) return true;
                break;
            case GameMissionID.GetDoubleScore:
                if (playerState.doubleScoreCnt >= numInt) return true;
                break;
            case GameMissionID.GetDoubleJump:
                if (playerState.doubleJumpCnt >= numInt) return true;
                break;
            case GameMissionID.DoJump:
                if (playerState.jumpCnt >= numInt) return true;
                break;
            case GameMissionID.JumpOver:
                if (playerState.jumpOverCnt >= numInt) return true;
                break;
            // The use-once kinds ignore numInt and return the player's flag as is.
            case GameMissionID.UseOneSuperLive:
                return playerState.useOneSuperLive;
            case GameMissionID.UseOneSpeedUp:
                return playerState.useOneSpeedUp;
            case GameMissionID.UseSuperSpeedUp:
                return playerState.useOneSuperSpeedUp;
            case GameMissionID.UseDoubleScore:
                return playerState.useOneDoubleScore;
        }
        // Reached by counter kinds still below target, by FlyDistance, and by any kind without a
        // case.
        return false;
    }
}
