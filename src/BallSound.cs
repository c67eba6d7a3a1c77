/*
 * Makes a looping audio source follow a MainMenu drag value, then scripts fixed volume pulses for
 * a coin throw and for the ball flying out or in. While isDragging, Update eases the volume toward
 * the drag target; ThrowCoin and BallFlyIn stop that, and stopSoundF hands control back.
 */
using UnityEngine;
using System.Collections;

public class BallSound : MonoBehaviour
{
	public MainMenu mm;

	public float Speed;
	public AudioClip CoinFall;
	
	private AudioSource aSource;
	private float target;

	private bool isDragging = true;

	void Start ()
	{
		aSource = GetComponent<AudioSource>();
	}

	void Update ()
	{
		if (isDragging)
		{
			// Target is the larger of abs(mm.x) and abs(mm.y) over 10; x -4 and y 2 give 0.4.
			// Volume steps by Speed times deltaTime, so it swings around the target.
			if (Mathf.Abs(mm.x) > Mathf.Abs(mm.y))
			{ target = Mathf.Abs(mm.x) / 10; }
			else
			{ target = Mathf.Abs(mm.y) / 10; }


			if (aSource.volume > target)
			{ aSource.volume -= Time.deltaTime * Speed; }
			else
			{ aSource.volume += Time.deltaTime * Speed; }
		}
	}

	public IEnumerator ThrowCoin()
	{
		isDragging = false;
		int cicle = 0;
		float step = 0;
		int direction = 1;
		// Ten ramps at 5 per second, five up and five down of about 0.2 s each, then the coin clip
		// plays at the camera; isDragging stays false until stopSoundF.
		while (cicle < 10)
		{
			aSource.volume = step;
			step += Time.deltaTime * 5 * direction;
			if (step > 1)
			{
				direction = -1;
				step = 1;
				cicle++;
			}
			if (step < 0)
			{
				direction = 1;
				step = 0;
				cicle++;
			}
			yield return null;
		}
		aSource.volume = 0;
		AudioSource.PlayClipAtPoint(CoinFall, Camera.main.transform.position, 1);
	}

	public void BallFlyOut()
	{
		aSource.volume = 1;
		// After one second the volume is zeroed and both the source and this component are
		// disabled, which stops Update.
		Invoke("stopSound", 1);
	}

	void stopSound()
	{
		aSource.volume = 0;
		aSource.enabled = false;
		enabled = false;
	}

	public void BallFlyIn()
	{
		enabled = true;
		aSource.enabled = true;
		aSource.volume = 1;
		// After one second the volume drops to 0 and drag following resumes.
		Invoke("stopSoundF", 1);
	}

	void stopSoundF()
	{
		aSource.volume = 0;
		isDragging = true;
	}
}
