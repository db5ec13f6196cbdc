/*
 * Marks a view with the music transition to use when it is navigated to.
 */
using UnityEngine;

using Cyvavio.DriveEngine.Audio;

public class MusicComponent : MonoBehaviour
{
	public MusicTransitionType MusicTransition;
}
