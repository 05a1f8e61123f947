/*
 * Keeps one of two scene cameras enabled according to a CameraType and shakes whichever one is
 * current. SetType records the type and toggles each camera's enabled flag. ShakeCamera finds the
 * current camera through GetCamera and starts a coroutine that jitters its local position for
 * shakeTime seconds, then puts it back.
 */
using System.Collections;
using PELRINEX.Libs;
using UnityEngine;

/// <summary>
/// Switches between the lobby and battle cameras that the game scene holds, and shakes the one in use.
/// </summary>
public class CameraManager : PELRINEXMonoSingleton<CameraManager>
{
	public enum CameraType
	{
		Lobby,
		Battle,
	}

	[SerializeField] private Camera lobbyCamera;
	[SerializeField] private Camera battleCamera;
	[SerializeField] private float shakeTime = 0.3f;
	[SerializeField] private float shakeAmount = 0.05f;

	/// <summary>
	/// Reads Lobby, the enum's zero value, until SetType is first called.
	/// </summary>
	public CameraType currentType
	{
		get;
		private set;
	}

	public void SetType(CameraType pType)
	{
		currentType = pType;
		if (lobbyCamera != null)
			lobbyCamera.enabled = pType == CameraType.Lobby;
		if (battleCamera != null)
			battleCamera.enabled = pType == CameraType.Battle;
	}

	public Camera GetCamera(CameraType pType)
	{
		// Any value other than Battle gives the lobby camera.
		return pType == CameraType.Battle ? battleCamera : lobbyCamera;
	}

	public void ShakeCamera()
	{
		Camera camera = GetCamera(currentType);
		if (camera != null)
			StartCoroutine(Shake(camera.transform));
	}

	private IEnumerator Shake(Transform pTarget)
	{
		Vector3 origin = pTarget.localPosition;
		for (float time = 0f; time < shakeTime; time += Time.deltaTime)
		{
			// insideUnitCircle moves only x and y, by at most shakeAmount (0.05 by default) from
			// origin.
			pTarget.localPosition = origin + (Vector3)(Random.insideUnitCircle * shakeAmount);
			yield return null;
		}
		// Restoring origin after the loop leaves the camera where it started.
		pTarget.localPosition = origin;
	}
}
