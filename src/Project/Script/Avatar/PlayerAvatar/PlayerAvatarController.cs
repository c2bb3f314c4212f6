/*
 * Adds no members to AvatarController; the scene refers to its avatar through this type.
 */
using UnityEngine;
using PlayerAvatar;

public class PlayerAvatarController : AvatarController
{

}
