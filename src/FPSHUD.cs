using UnityEngine;

using UnityEngine.UI;

[ExecuteInEditMode]
public class FPSHUD : MonoBehaviour {
	
	public Text _fpsText;
	
	public float updateInterval = 0.5F;
	
	private float accum   = 0; 
	private int   frames  = 0; 
	private float timeleft; 
	
	void  Awake(){
	}
	
	void Start()
	{
		
		timeleft = updateInterval;  
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		// Adds up each frame's rate, scaled by timeScale, for averaging.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			_fpsText.text=format;
			
			// Resetting the counters makes each readout cover only the latest interval.
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
	
	
}
