using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Scene 1's special modes: the tall building with its trigger, elevator and points, the fly
/// manager, and the plane with its clips and propeller; `tilt X` tilts the device.
/// </summary>
public static partial class Scenes
{
    static Transform propeller;

    static Transform Point(string name, GameObject parent, float y, float z, float x = 0)
    {
        Transform t = Make(name, parent).transform;
        t.localPosition = new Vector3(x, y, z);
        return t;
    }

    /// <summary>
    /// A slope building: its rows stand on both sides of the road (x -9 and 9), so its parts sit 9
    /// to its right, on the road for the left one only. The ramp up (City) puts the player on the
    /// slope; on the way down (CityOnSlope) a hole in the left lane comes first, its revive point
    /// in the middle lane past it, then the ramp down.
    /// </summary>
    static void Slope(GameObject b, bool up)
    {
        GameObject ramp = Point("ramp", b, 0, up ? 2 : 12, 9).gameObject;
        Box(ramp, new Vector3(0, 3, 0), new Vector3(6, 6, 1)).gameObject.AddComponent<SlopeTrigger>().enterSlope = up;
        if (!up)
        {
            GameObject hole = Point("hole", b, 0, 4, 7).gameObject;
            SlopeFailed f = Box(hole, Vector3.zero, new Vector3(1.8f, 1, 2)).gameObject.AddComponent<SlopeFailed>();
            f.shouldSetRevivePos = true;
            f.revivePos = Point("revivePos", b, 0, 10, 9);
        }
        Engine.MakePrefab(b);
    }

    static void BuildModes()
    {
        GameObject tall = Make("TallBuilding");
        tall.transform.position = new Vector3(0, 0, -1000);
        BuildingModeMgr b = tall.AddComponent<BuildingModeMgr>();
        Box(Point("trigger", tall, 0, 5).gameObject, new Vector3(0, 1, 0), new Vector3(6, 2, 1)).gameObject.AddComponent<TallBuildingModeTrigger>();
        b.playerInPos = Point("playerInPos", tall, 0, 15);
        b.elevator = Point("elevator", tall, 0, 17).gameObject.AddComponent<Elevator>();
        b.elevator.playerPos = Point("playerPos", b.elevator.gameObject, 0, 0);
        b.elevator.height = 62;
        b.playerOutPos = Point("playerOutPos", tall, 62, 20);
        b.buildingTopItemRoot = Point("buildingTopItemRoot", tall, 62, 22);
        b.playerJump = Point("playerJump", tall, 62, 70);
        b.fallItemRoot = Point("fallItemRoot", tall, 62, 70);
        b.fallItemRoot.localEulerAngles = new Vector3(90, 0, 0);

        Make("FlyModeManager").AddComponent<FlyModeManager>();
        PlaneController pc = Make("PlaneController").AddComponent<PlaneController>();
        pc.planeAnim = Make("planeAnim", pc.gameObject).AddComponent<Animation>();
        Clip(pc.planeAnim, "SummonUP", 1);
        Clip(pc.planeAnim, "SummonDown", 1);
        pc.plane = Make("plane", pc.planeAnim.gameObject).transform;
        propeller = Make("propeller", pc.plane).transform;
        propeller.gameObject.AddComponent<Propeller>();
    }

    static string ModesCommand(string[] w)
    {
        if (w[0] != "tilt")
        {
            return null;
        }
        Input.acceleration = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), 0, -1);
        return "";
    }

    static string ModesLook()
    {
        PlayerController pc = GameController.instance.playerController;
        string heights = "";
        foreach (GameObject go in Engine.Objects)
        {
            float dz = go.transform.position.z - pc.transform.position.z;
            string y = go.transform.position.y.ToString("0", CultureInfo.InvariantCulture);
            if (go.GetComponent<GameItem>() != null && go.activeInHierarchy && dz > 0 && dz < 30 && !heights.Contains(" " + y + " "))
            {
                heights += " " + y + " ";
            }
        }
        string clip = "";
        foreach (FieldInfo f in typeof(PlayerAnimationData).GetFields())
        {
            if (f.GetValue(pc.playerAnimation.skateAnimationData) is AnimationClip c && pc.playerAnimation.mAnimation.IsPlaying(c.name))
            {
                clip = c.name;
            }
        }
        return string.Format(CultureInfo.InvariantCulture, "state {0}{1} clip {10} section {11} mode {2} x {3:0.0} tilt {4:0.00} plane {5} propeller {6:0} buildings {7} superFly {8} items at y{9}\n",
            pc.fsm.CurrentStateID, pc.fsm.CurrentStateID == StateID.Building ? " " + BuildingModeMgr.instance.currentState : "",
            GlobalData.currentGameMode, pc.transform.position.x, GameController.instance.GetAccelerometerForce(),
            PlaneController.instance.plane.gameObject.activeInHierarchy ? "shown" : "hidden",
            propeller.localEulerAngles.y,
            pc.playerState.buildingCnt, pc.playerState.superFlyCnt, heights.Replace("  ", " ").TrimEnd(), clip, SceneManager.instance.currentMode);
    }
}
