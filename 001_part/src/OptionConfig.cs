using UnityEngine;

public class OptionConfig {

	
	public static string OPTION_MUSIC = "music";
	public static string OPTION_EFFECT = "effect";
	public static string EVENT_DATE = "event";
	public static string GUEST_DATE = "guest";
	
	/// <summary>
	/// Missing keys default to 1. Each value is written back through SetOption, which also pushes
	/// it to SoundControl at startup.
	/// </summary>
	public static void LoadData() {
		int music = 1;
		if( PlayerPrefs.HasKey( OptionConfig.OPTION_MUSIC ) )
		{
			music = PlayerPrefs.GetInt( OptionConfig.OPTION_MUSIC );
			SDebug.Log( OptionConfig.OPTION_MUSIC + " Load : " + music );
		}
		
		OptionConfig.SetOption( OPTION_MUSIC, music );
		
		music = 1;
		if( PlayerPrefs.HasKey( OptionConfig.OPTION_EFFECT ) )
		{
			music = PlayerPrefs.GetInt( OptionConfig.OPTION_EFFECT );
		}
		
		OptionConfig.SetOption( OPTION_EFFECT, music );
	}
	
	public static void OnMusic(int num)
	{
		OptionConfig.SetOption( OPTION_MUSIC, num );
	}
	/// <summary>
	/// Returns 0 for a key that was never saved, unlike GetKey.
	/// </summary>
	public static int GetVolume(string type)
	{
		return PlayerPrefs.GetInt( type );
	}
	public static void OnEffect(int num)
	{
		OptionConfig.SetOption( OPTION_EFFECT, num );
	}
	
	/// <summary>
	/// Every call saves PlayerPrefs to disk. Keys other than music and effect are stored but not
	/// applied to audio.
	/// </summary>
	public static void SetOption(string type, int num)
	{
		PlayerPrefs.SetInt( type, num );
		PlayerPrefs.Save();
		SDebug.Log( type + " Save : " + num );
		if(type == OptionConfig.OPTION_MUSIC)
		{
			SoundControl.instance.SetBGMVolume(num);
		}
		else if(type == OptionConfig.OPTION_EFFECT)
		{
			SoundControl.instance.SetVolume(num);
			SoundControl.instance.SetVoiceVolume(num);
		}
	}
	
	/// <summary>
	/// Returns -1 for a missing key, so callers can tell "never set" apart from a stored value.
	/// </summary>
	public static int GetKey(string type)
	{
		if( PlayerPrefs.HasKey( type ) )
		{
			return PlayerPrefs.GetInt( type );
		}
		else {
			return -1;
		}
	}

	/// <summary>
	/// Inverts a stored 1 to 0 and any other stored value to 1; a missing key gives 0.
	/// </summary>
	public static int GetOtherKey(string type)
	{
		int key = 1;
		if( PlayerPrefs.HasKey( type ) )
		{
			key = PlayerPrefs.GetInt( type );
			if(key == 1)
				key = 0;
			else
				key = 1;
		}
		else {
			key = 0;
		}
		return key;
	}
}
