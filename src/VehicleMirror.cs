/*
 * Lets a mirror's child camera render only on scheduled frames, every UpdateRate frames, while the
 * mirror is on screen, and deactivates the mirror at low quality. Becoming visible restarts the
 * schedule. It waits for a frame count divisible by CameraStartSeed, so mirrors with different
 * seeds render on different frames.
 */
using UnityEngine;

public class VehicleMirror : MonoBehaviour
{
	private bool _initialized;
	private int _nextFrame;
	private bool _visible;
	private Camera _camera;
	
	public int UpdateRate = 1;
	public int CameraStartSeed = 1;
	
	private void OnBecameInvisible()
	{
		_visible = false;
	}
	
	private void OnBecameVisible()
	{
		_visible = true;
		_initialized = false;
	}
	
	private void Start()
	{
		_camera = GetComponentInChildren<Camera>();
	}
	
	private void Update()
	{
		if(_visible)
		{
			if(LocalPlayer.Instance().GameQuality == CTSQuality.eLow)
			{
				gameObject.SetActive(false);
			}
			else
			{
				if(!_initialized && Time.frameCount % CameraStartSeed == 0)
				{
					_initialized = true;
					_nextFrame = Time.frameCount + UpdateRate;
				}
				if(Time.frameCount == _nextFrame)
				{
					_camera.enabled = true;
					_nextFrame = Time.frameCount + UpdateRate;
				}
				else
				{
					_camera.enabled = false;
				}
			}
		}
	}
}
