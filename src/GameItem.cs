using UnityEngine;

/// <summary>
/// An item laid out from a pattern and taken from the pool of its itemName. Touching the player, a
/// pick-up is collected; an obstacle is jumped over when the player is above overHeight, passed
/// under by a squat when underPass, and otherwise hits the player.
/// </summary>
public class GameItem : MonoBehaviour
{
    public ItemName itemName;
    public float removeOffset = 10;
    public bool canBeShoot;
    public bool isPickUp;
    public float overHeight;
    public bool underPass;

    public bool CanBeShoot { get { return canBeShoot; } }
    public float RemovePosition { get { return transform.position.z + removeOffset; } }

    public virtual void Show()
    {
    }

    public virtual void OnInvisible()
    {
        GameItemManager.instance.GetPool(itemName).Destory(gameObject);
    }

    /// <summary>
    /// The drone's beam reaches the item after delay: it blows up, drops its coins toward the
    /// player and counts for a shoot mission; the queue returns it to its pool later.
    /// </summary>
    public void GetShoot(float delay)
    {
        Invoke("OnShot", delay);
    }

    void OnShot()
    {
        SceneObjectsManager.instance.ShowBoom(transform.position);
        GameItemManager.instance.ShowCoin(transform.position);
        SendMessage("AddShootCnt", SendMessageOptions.DontRequireReceiver);
        gameObject.SetActiveRecursively(false);
    }

    void OnTriggerEnter(Collider other)
    {
        PlayerController pc = other.GetComponent<PlayerController>();
        if (pc == null)
        {
            return;
        }
        if (isPickUp)
        {
            Collect(pc.playerState);
        }
        else if (overHeight > 0 && pc.mTransform.position.y - pc.lastYPos > overHeight)
        {
            pc.playerState.jumpOverCnt++;
        }
        else if (!(underPass && pc.isSquat))
        {
            other.SendMessage("OnMessage", MsgType.HitOb, SendMessageOptions.DontRequireReceiver);
        }
    }

    protected virtual void Collect(PlayerState ps)
    {
        gameObject.SetActiveRecursively(false);
    }
}
