/*
 * Plain holder for the same flight settings EnemyFly takes. StartFly only copies its arguments
 * into the matching public fields and starts no movement.
 */
using UnityEngine;

public class EnemyFlyObject
{
    public Vector3[] paths;
    public bool loopPath;
    public bool isCuver;
    public float durationMove;
    public bool hitTofly;
    public float durationHit;
    public bool jumpToChar;
    public float delayJump;
    public bool moveToChar;
    public float durationMoveToChar;
    public bool newType;
    public float delayTimeStart;
    public float flyEndless;

    /// <summary>
    /// Arguments are in the same order as EnemyFly.StartFly, but there is no endless-delay
    /// parameter, and flyEndless defaults to 0.
    /// </summary>
    public void StartFly(Vector3[] paths, bool loopPath, bool isCuver, float durationMove,
            bool hitTofly, float durationHit, bool jumpToChar, float delayJump,
            bool moveToChar, float durationMoveToChar, bool newType, float delayTimeStart, float flyEndless = 0)
    {
        this.paths = paths;
        this.delayTimeStart = delayTimeStart;
        this.loopPath = loopPath;
        this.isCuver = isCuver;
        this.durationMove = durationMove;
        this.hitTofly = hitTofly;
        this.durationHit = durationHit;
        this.jumpToChar = jumpToChar;
        this.delayJump = delayJump;
        this.moveToChar = moveToChar;
        this.durationMoveToChar = durationMoveToChar;
        this.newType = newType;
        this.flyEndless = flyEndless;
    }
}
