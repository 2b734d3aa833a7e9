/*
 * Declares an empty Unity component, with obsolete-member warning 618 silenced.
 */
using BravoMex.AndroidGoodies;
using BravoMex.AndroidGoodies.Internal;
using UnityEngine;

#pragma warning disable 618

namespace AndroidGoodiesExamples
{
    public class OtherGoodiesTest : MonoBehaviour
    {
    }
}
