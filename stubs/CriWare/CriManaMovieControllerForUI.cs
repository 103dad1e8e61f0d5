// Stand-in for CRI Sofdec (CriWare): the movie component for UI, which drives a CriMana.Player.
using UnityEngine;

/// <summary>
/// Shows no picture; Play, Stop and Pause only set the player's status.
/// </summary>
public class CriManaMovieControllerForUI : MonoBehaviour
{
	public CriMana.Player player { get; } = new CriMana.Player();

	public void Play()
	{
		player.status = CriMana.Player.Status.Playing;
	}

	public void Stop()
	{
		player.status = CriMana.Player.Status.Stop;
	}

	public void Pause(bool sw)
	{
	}
}
