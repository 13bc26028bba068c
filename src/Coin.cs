using UnityEngine;

/// <summary>
/// A coin: collected on touch, pulled toward the player's coin target while the magnet lasts or
/// after MoveToTarget.
/// </summary>
public class Coin : GameItem
{
    public float magnetRange = 8;
    public float flySpeed = 30;
    private Transform target;
    private Vector3 home;

    void Awake()
    {
        home = transform.localPosition;
    }

    /// <summary>
    /// A coin pulled out of its line goes back to its place when its item is used again.
    /// </summary>
    void OnEnable()
    {
        transform.localPosition = home;
        target = null;
    }

    public void MoveToTarget(Transform t)
    {
        target = t;
    }

    void Update()
    {
        if (target == null)
        {
            if (PlayerState.instance.HasMagnet
                && Vector3.Distance(transform.position, GameController.instance.player.position) < magnetRange)
            {
                target = GameController.instance.playerController.coinTarget;
            }
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, target.position, flySpeed * Time.deltaTime);
        if (transform.position == target.position)
        {
            Collect(PlayerState.instance);
        }
    }

    protected override void Collect(PlayerState ps)
    {
        target = null;
        ps.AddCoin();
        base.Collect(ps);
    }
}
