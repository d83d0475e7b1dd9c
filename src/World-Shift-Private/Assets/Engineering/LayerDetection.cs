/*
 * Tracks which shift layers the player's child trigger overlaps and writes this into the parent
 * PlayerController's overlap and canShift flags, which its Update reads to refuse a shift and its
 * ChangeLayerCollision uses to pick the layer to collide with.
 */
using TMPro;
using UnityEngine;

public class LayerDetection : MonoBehaviour
{
    PlayerController player;

    void Start()
    {
        player = GetComponentInParent<PlayerController>();
        // Keeps the trigger from reporting the player's own layer and layer 10.
        Physics2D.IgnoreLayerCollision(gameObject.layer, player.gameObject.layer, true);
        Physics2D.IgnoreLayerCollision(gameObject.layer, 10, true);
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.layer == player.layer1)
        {
            player.layer1Overlap = true;
            player.canShift1 = false;
        }
        else if (collision.gameObject.layer != player.layer1 && collision.gameObject.layer != player.pushableLayer)
        {
            player.layer1Overlap = false;
        }

        if (collision.gameObject.layer == player.layer2)
        {
            player.layer2Overlap = true;
            player.canShift2 = false;
            // A layer2 contact also clears layer1Overlap, so when both are set in one call, layer
            // 2 wins.
            player.layer1Overlap = false;
        }
        else if (collision.gameObject.layer != player.layer2 && collision.gameObject.layer != player.pushableLayer)
        {
            player.layer2Overlap = false;
        }

        if (collision.gameObject.layer == player.pushableLayer)
        {
            player.canShift1 = false;
            player.canShift2 = false;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving a pushable object re-enables both shifts even while a layer object is still
        // inside; the next stay call blocks them again.
        if (collision.gameObject.layer == player.layer1 || collision.gameObject.layer == player.pushableLayer)
        {
            player.layer1Overlap = false;
            player.canShift1 = true;
        }

        if (collision.gameObject.layer == player.layer2 || collision.gameObject.layer == player.pushableLayer)
        {
            player.layer2Overlap = false;
            player.canShift2 = true;
        }
    }
}
