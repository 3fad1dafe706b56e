/*
 * Lists the skeleton bones; None is -1, so Pelvis starts at 0.
 */
using UnityEngine;

public enum Bone
{
    None = -1,
    Pelvis,
    LeftHips,
    LeftKnee,
    RightHips,
    RightKnee,
    LeftArm,
    LeftElbow,
    RightArm,
    RightElbow,
    MiddleSpine,
    Head
}
