using UnityEngine;

/// <summary>
/// Block that collides with the player only while the player's active layer equals pushableLayer.
/// </summary>
public class PushableBlock : MonoBehaviour
{
    public int pushableLayer;
    ColorManager colMan;
    Collider2D col;
    Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        colMan = FindObjectOfType<ColorManager>();
        col = GetComponent<Collider2D>();
        
        
        //ignore alllll other colliders besides the player.
        if (pushableLayer == colMan.player.layer1) //if its not doing the pushable blocks specifically, it also turns off the pushable block colliders and stops the rigidbodies of the block from colliding with objects.
        {
            // Only objects that carry ObjectColorSync are found here. Layer 0 objects and other
            // pushables still collide with the block.
            foreach (ObjectColorSync i in FindObjectsOfType<ObjectColorSync>())
            {
                if (i.gameObject.layer != pushableLayer && i.gameObject.layer != 0 && i.GetComponent<Collider2D>() != null && !i.CompareTag("Pushable"))
                {
                    Physics2D.IgnoreCollision(i.GetComponent<Collider2D>(), col, true);
                }
            }
        }
    }

    void Update()
    {
        // activeLayer is written by ToggleFilter every frame. With no layer active it is 0, so the
        // block ignores the player.
        if (colMan.activeLayer == pushableLayer) //sets the player to collide with the pushable layer if its on the right layer. Then turns off collsions when they shouldnt be.
        {
            Physics2D.IgnoreCollision(col, colMan.player.GetComponent<Collider2D>(), false);
        }
        else
        {    
            Physics2D.IgnoreCollision(col, colMan.player.GetComponent<Collider2D>(), true);
        }
    }
}
