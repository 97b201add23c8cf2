using UnityEngine;

/// <summary>
/// Spawns enemies on the right: LeftWave's thresholds with its own count, mirrored to the right side.
/// </summary>
public class RightWave : LeftWave
{
    public static RightWave rightWave;

    void Awake()
    {
        rightWave = this;
    }

    public new void RandomStartgame()
    {
        EnemySpawn();
    }

    public new void EnemySpawn()
    {
        base.EnemySpawn();
        var list = GameControl.gamecontrol.leftList;
        AIControl ai = list[list.Count - 1];
        list.RemoveAt(list.Count - 1);
        ai.RightSide = true;
        ai.anim.skeleton.flipX = false;
        ai.transform.position = new Vector3(-ai.transform.position.x, ai.transform.position.y, 0);
        GameControl.gamecontrol.rightList.Add(ai);
    }
}
