/*
 * Handles events fired from the player's animator and turns each into a side effect. Depending on
 * the event it plays a named sound, spawns a named prefab at the player, or switches the player's
 * transformer state on or off. The spawning handlers look the prefab up by name and return quietly
 * when none is found.
 */
using UnityEngine;

public class ZGPlayerAnimatiolnEvent : MonoBehaviour
{
    public void PlaySound(string fileName)
    {
        ZGSoundMgr.PlaySound(fileName);
    }
    public void On3dEffect(string prefabName)
    {
        Transform t = ZGDataContainer.GetPrefab(prefabName);
        if(t == null)
            return;

        Transform effect = Instantiate(t);
        if(effect != null)
        {
            effect.localScale = Vector3.one;

            Vector3 pos = transform.position;
            // The effect keeps the player's x and y but always gets a fixed z of -1 instead of the
            // player's own depth.
            pos.z = -1.0f;
            effect.position = pos;
        }
    }
    public void OnMissile(string prefabName)
    {
        // A missile is spawned only when FindMonsterBlock returns a block for the current block;
        // otherwise the event does nothing.
        if(ZGBlockManager.FindMonsterBlock(ZGBlockManager._currentBlock, 0) == null)
            return;

        Transform t = ZGDataContainer.GetPrefab(prefabName);
        if(t == null)
            return;

        Transform effect = Instantiate(t);
        if(effect != null)
        {
            effect.localScale = Vector3.one;

            Vector3 pos = transform.position;
            // Spawns 0.16 units above the player's pivot, e.g. a player at y 1.0 fires from y
            // 1.16.
            pos.y += 0.16f;
            effect.position = pos;			
        }
    }
    public void OnPlayTransformers()
    {
        ZGPlayer.player.OnPlayTransformer(true);
    }
    public void OnEndTransformers()
    {
        ZGPlayer.player.OnPlayTransformer(false);
    }
}
