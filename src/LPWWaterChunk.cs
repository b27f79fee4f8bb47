/*
 * Declares a MonoBehaviour with no members, which adds no behaviour when attached.
 */
using UnityEngine;

public class LPWWaterChunk : MonoBehaviour
{

}
