/*
 * Sets particle emission from the start setting, and can later set it to the opposite state.
 */
using UnityEngine;

public class LightSwitch : MonoBehaviour
{
	public enum Switch{startOn, startOff}
	public Switch lightSwitch;

	ParticleSystem particle;
	// Use this for initialization
	void Start ()
	{
		// Without a particle system, particle stays null and every emission change below is
		// skipped.
		if(gameObject.GetComponent("ParticleSystem")) 
		{
			particle = (ParticleSystem)gameObject.GetComponent("ParticleSystem");
		}
		

		if (lightSwitch == Switch.startOn)
		{
			if (particle != null)
			{
				particle.enableEmission = true;
			}
		}
		else
		{
			if (particle != null)
			{
				particle.enableEmission = false;
			}
		}	
	}
	
	/// <summary>
	/// Sets the reverse of the start setting rather than toggling, so repeated calls change
	/// nothing.
	/// </summary>
	public void SwitchRenderingStatus()
	{
		if (lightSwitch == Switch.startOn)
		{
			if (particle != null)
			{
				particle.enableEmission = false;
			}
		}
		else
		{
			if (particle != null)
			{
				particle.enableEmission = true;
			}
		}	
	}

}
