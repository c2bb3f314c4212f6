// Stand-in for the social-network plug-in's SocialManager: a scene script with nothing to connect to.
using UnityEngine;

public class SocialManager : MonoBehaviour
{
}
