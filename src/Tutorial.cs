/*
 * Runs a tutorial as chained coroutines that wait for the player's z position to pass fixed marks.
 * Start teaches jumps, MoveLeftRight side swipes, Down squats, and TryShoot pet shots. Each stage
 * starts the next when it ends. Swipe hints are driven by sending ResetToBeginning and PlayForward
 * to hint objects, and each step reports a number to FlurryManager.Tutorial. PlayerDie stops the
 * chain, picks the stage whose z range the player died in, sets a respawn position on the player
 * controller and restarts that stage. Shot progress lives in static flags shared with OnShoot:
 * Start resets them, and TryShoot skips targets already passed.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Seconds each swipe hint plays before it is reset.
    /// </summary>
    private const float Swipe_Time = 0.90000004f;
	public const float Offset = 251f;

    public GameObject Empty;
    public GameObject up;
    public GameObject down;
    public GameObject left;
    public GameObject right;

    public GameObject upShow;
    public UILabel tiptxt;
    public GameObject leftOrRightShow;
    public GameObject squatShow;

    internal bool finishTutorial = false;

    /// <summary>
    /// Assigned by Start after its first frame; PlayerDie reads it, so it must not run before then.
    /// </summary>
    Transform t;
	public static Tutorial instance = null;
    /// <summary>
    /// Set by OnShoot; TryShoot waits for it and clears it after each paused target.
    /// </summary>
    public static bool hasShoot = false;

    public GameObject click;
    public GameObject shootTxt;
    public GameObject clickBt;

    public void Awake()
    {
        instance = this;
    }

    public void PlayerDie()
    {
        // Stops the running stage so only the restarted one advances.
        StopAllCoroutines();
        float zPos = t.position.z;
        
		// Example: a death at z 120 falls in the second range, respawns at z 81 and restarts
		// MoveLeftRight, whose first wait is until z 85. The respawn at 177 lies past Down's 175
		// wait, so its squat hint shows at once.
		if(zPos <= 85f){
            GameController.instance.playerController.shouldDieChangePos = true;
            GameController.instance.playerController.dieChangePos = new Vector3(0, 0, 20);
            // Restarting Start also clears every shot flag and disables shooting again.
            StartCoroutine(Start());
		}else if(zPos < 177f){
            GameController.instance.playerController.shouldDieChangePos = true;
            GameController.instance.playerController.dieChangePos = new Vector3(0, 0, 81);
            StartCoroutine(MoveLeftRight());
		}else if(zPos < 250f){
            GameController.instance.playerController.shouldDieChangePos = true;
            GameController.instance.playerController.dieChangePos = new Vector3(0, 0, 177);
            StartCoroutine(Down());
		}else{
            GameController.instance.playerController.shouldDieChangePos = true;
            GameController.instance.playerController.dieChangePos = new Vector3(0, 0, 270);
            StartCoroutine(TryShoot());
		}
    }

    public IEnumerator Start()
    {
        // Chained assignment clears the shot flag and all three per-target flags together.
        hasShoot = hasShootTarget1 = hasShootTarget2 = hasShootTarget3 = false;
        NGUITools.SetActive(Empty, true);

        NGUITools.SetActive(upShow, false);
        NGUITools.SetActive(down, false);
        NGUITools.SetActive(left, false);
        NGUITools.SetActive(right, false);
        NGUITools.SetActive(tiptxt.gameObject, false);
        NGUITools.SetActive(leftOrRightShow, false);
        NGUITools.SetActive(squatShow, false);
        NGUITools.SetActive(click, false);
        NGUITools.SetActive(clickBt, false);
        NGUITools.SetActive(shootTxt.gameObject, false);
        FlurryManager.Tutorial(2);   

        
        // Waits one frame before reading GameController.instance.player.
        yield return null;
        
        // Shooting stays disabled until TryShoot turns it back on.
        Pet.enableShoot = false;


        t = GameController.instance.player;

        NGUITools.SetActive(upShow, false);

        // DontRequireReceiver lets these messages go out even when nothing on the object handles
        // them.
        up.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
        NGUITools.SetActive(up, false);

        while (t.position.z < 30f)
        {
            yield return null;
        }
        NGUITools.SetActive(upShow, true);

        while (t.position.z < 45f)
        {
            yield return null;
        }
        // Shown again and then hidden on the next line, so the hint effectively ends at z 45.
        NGUITools.SetActive(upShow, true);
        

        NGUITools.SetActive(upShow, false);
        while (t.position.z < 54f)
        {
            yield return null;
        }
        FlurryManager.Tutorial(3);   
        NGUITools.SetActive(up, true);
        up.SendMessage("PlayForward", SendMessageOptions.DontRequireReceiver);
        // A scaled wait; timeScale is 1 at this point.
        yield return new WaitForSeconds(Swipe_Time);
        up.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
        NGUITools.SetActive(up, false);



        while (t.position.z < 68f)
        {
            yield return null;
        }
        FlurryManager.Tutorial(4);   
        NGUITools.SetActive(up, true);
        up.SendMessage("PlayForward", SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(Swipe_Time);
        up.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
        NGUITools.SetActive(up, false);

        StartCoroutine(MoveLeftRight());
    }

    IEnumerator MoveLeftRight()
    {
        yield return null;

        NGUITools.SetActive(leftOrRightShow, false);

        left.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
        right.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
        NGUITools.SetActive(left, false);
        NGUITools.SetActive(right, false);
        NGUITools.SetActive(tiptxt.gameObject, false);

        // Uses <= 85, the same boundary PlayerDie uses for the jump stage.
        while (t.position.z <= 85f)
        {
            yield return null;
        }
        NGUITools.SetActive(leftOrRightShow, true);

        while (t.position.z < 95f)
        {
            yield return null;
        }
        NGUITools.SetActive(leftOrRightShow, false);

        while (t.position.z < 98f)
        {
            yield return null;
        }
        FlurryManager.Tutorial(5);   
        NGUITools.SetActive(left, true);
        left.SendMessage("PlayForward", SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(Swipe_Time);
        left.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
        NGUITools.SetActive(left, false);




        while (t.position.z < 122f)
        {
            yield return null;
        }
        FlurryManager.Tutorial(6);   
        NGUITools.SetActive(right, true);
        right.SendMessage("PlayForward", SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(Swipe_Time);
        right.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
        NGUITools.SetActive(right, false);



        while (t.position.z < 136f)
        {
            yield return null;
        }
        FlurryManager.Tutorial(7);   
        NGUITools.SetActive(right, true);
        right.SendMessage("PlayForward", SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(Swipe_Time);
        right.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
        NGUITools.SetActive(right, false);




        while (t.position.z < 157f)
        {
            yield return null;
        }
        FlurryManager.Tutorial(8);   
        NGUITools.SetActive(left, true);
        left.SendMessage("PlayForward", SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(Swipe_Time);
        left.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
        NGUITools.SetActive(left, false);

        // Short pause, then "Well Done!" for one second before the next stage.
        yield return new WaitForSeconds(0.3f);
        tiptxt.text = "Well Done!";
        NGUITools.SetActive(tiptxt.gameObject, true);
        yield return new WaitForSeconds(1);
        NGUITools.SetActive(tiptxt.gameObject, false);

        StartCoroutine(Down());
    }

    IEnumerator Down()
    {
        yield return null;

        down.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
        NGUITools.SetActive(down, false);
        NGUITools.SetActive(squatShow, false);
        NGUITools.SetActive(tiptxt.gameObject, false);

        while (t.position.z < 175f)
        {
            yield return null;
        }
        NGUITools.SetActive(squatShow, true);

        while (t.position.z < 185f)
        {
            yield return null;
        }
        NGUITools.SetActive(squatShow, false);


        while (t.position.z < 187f)
        {
            yield return null;
        }
        FlurryManager.Tutorial(9);   
        NGUITools.SetActive(down, true);
        down.SendMessage("PlayForward", SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(Swipe_Time);
        down.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
        NGUITools.SetActive(down, false);


        while (t.position.z < 203f)
        {
            yield return null;
        }
        FlurryManager.Tutorial(10);   
        NGUITools.SetActive(down, true);
        down.SendMessage("PlayForward", SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(Swipe_Time);
        down.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
        NGUITools.SetActive(down, false);

        yield return new WaitForSeconds(0.3f);
        FlurryManager.Tutorial(11);   
        tiptxt.text = "Well Done!";
        NGUITools.SetActive(tiptxt.gameObject, true);
        yield return new WaitForSeconds(1);
        NGUITools.SetActive(tiptxt.gameObject, false);

		// StartCoroutine runs TryShoot up to its first yield before TryRemoveThings clears the
		// remaining items and buildings.
		StartCoroutine(TryShoot());
        SceneManager.instance.TryRemoveThings();
    }

    public void OnShoot()
    {
        // Fires the pet and raises the flag that TryShoot's wait loops check.
        GameController.instance.playerController.pet.Shoot();
        hasShoot = true;
    }
	
	/// <summary>
	/// Static per-target flags. Once set, a restarted TryShoot skips that target; only Start clears
	/// them.
	/// </summary>
	static bool hasShootTarget1 = false;
	static bool hasShootTarget2 = false;
	static bool hasShootTarget3 = false;
	IEnumerator TryShoot()
	{
        Pet.enableShoot = true;

        NGUITools.SetActive(click, false);
        NGUITools.SetActive(clickBt, false);
        NGUITools.SetActive(shootTxt, false);
		yield return null;
		
		// This local shadows the field but refers to the same player transform.
		Transform t = GameController.instance.player;
		
		if(!hasShootTarget1)
		{
			while(t.position.z < 287f)
			{
				yield return null;
			} 

            NGUITools.SetActive(shootTxt, true);
			// A shot already made before reaching the mark skips the pause and the click hint.
			if(!hasShoot)
			{
				NGUITools.SetActive(click, true);
                NGUITools.SetActive(clickBt, true);
				// Nearly freezes the game. The wait loop below still runs every frame because
				// yield return null does not depend on timeScale.
				Time.timeScale = 0.0001f;
			}
			
			while(!hasShoot)	{yield return null;}
			hasShootTarget1 = true;
			
			Time.timeScale = 1;
			yield return null;
			// Cleared so the next target needs a new shot.
			hasShoot = false;
			NGUITools.SetActive(click, false);
            NGUITools.SetActive(clickBt, false);
            NGUITools.SetActive(shootTxt, false);
		}
		
		if(!hasShootTarget2)
		{
			while(t.position.z < 322f)
			{
				yield return null;
			}
			
			NGUITools.SetActive(shootTxt, true);
			if(!hasShoot)
			{
				NGUITools.SetActive(click, true);
                NGUITools.SetActive(clickBt, true);
				Time.timeScale = 0.0001f;
			}
			
			while(!hasShoot)	{yield return null;}
			hasShootTarget2 = true;
			
			Time.timeScale = 1;
			yield return null;
			hasShoot = false;
			NGUITools.SetActive(click, false);
            NGUITools.SetActive(clickBt, false);
            NGUITools.SetActive(shootTxt, false);
		}
		
		if(!hasShootTarget3)
		{
			while(t.position.z < 359f)
			{
				yield return null;
			}
			// The third target shows the click hint from z 359 to 374 without pausing.
			NGUITools.SetActive(click, true);
			
			while(t.position.z < 374f)
			{
				yield return null;
			}
			
			// The third target does not pause the game; it counts only if a shot has been fired
			// since the second by z 374, which can only be at this target, within the drone's 30
			// units from z 355.
			if(hasShoot)
				hasShootTarget3 = true;
			NGUITools.SetActive(click, false);
		}
	}
}
