// Stands in for NGUI's TypewriterEffect: shows its label's text one letter after another. The project only holds
// one in a field, so this stand-in is the type alone.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
}
