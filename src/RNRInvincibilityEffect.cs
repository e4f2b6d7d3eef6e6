using UnityEngine;

//Class to cycle through hues when the player is invincible
public class RNRInvincibilityEffect : MonoBehaviour {

	public RNRSpriteEffects SpriteEffects;
	public RNRHealthComponent Health;

	//Colors to flash between
	public Color[] HueColors = new Color[0];
	//Interval between flash start
	public float ColorFlashInterval = 0.5f;
	//Speed of the flash
	public float ColorFlashSpeed = 15f;

	//Timer for next whiteflash
	private float _flashTimer;
	//Current color index
	private int _currentColor;

	#region Initialization
	void Start () 
	{
		//Register events
		Health.InvincibilityLost += EndInvincibilityWave;
		Health.Killed += EndInvincibilityWave;
		//Disable comp until used
		this.enabled = false;
	}

	private void EndInvincibilityWave()
	{
		this.enabled = false;
	}
	#endregion

	#region Update
	void Update () 
	{
		//Check for whiteflash
		if (_flashTimer > ColorFlashInterval)
		{
			FlashNextColor();
		}
		_flashTimer += Time.deltaTime;
	}
	#endregion

	#region Color Flash
	//Flashes the next color in the list
	private void FlashNextColor()
	{
		//Pick current color and flash it
		Color newColor = HueColors[_currentColor];
		// An empty HueColors array throws here, so at least one colour must be set.
		SpriteEffects.FlashColors(Color.white, newColor, ColorFlashSpeed);
		//Reset timer
		_flashTimer = 0f;
		//Increment index and wrap around array if necessary
		_currentColor = (_currentColor + 1) % HueColors.Length;
	}
	#endregion

	#region Public Methods
	//Starts the flashing wave
	public void BeginInvincibilityWave()
	{
		//Don't bother to turn on if the player is dead
		if (Health.HitPoints <= 0)
		{
			return;
		}
		this.enabled = true;
		_flashTimer = 0f;
	}
	#endregion
}
