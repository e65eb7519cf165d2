/*
 * Runs the game's audio through named scene objects that each carry an AudioSource: three
 * background players, a walk loop and six effect players. Awake finds these objects by name, and
 * every other method relies on those lookups having succeeded. Most public play methods start a
 * coroutine that loads a clip from Resources under Sound/ and gives it to a player only when that
 * player is idle. Volumes come from PlayerPrefs, each multiplied by a global factor. PauseSounds
 * and ResumeSound share the wasSfxPlaying flags, so a paused effect keeps its player until it
 * resumes.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{


	/// <summary>
	/// Hidden from the Inspector because Awake overwrites every one of these fields with a
	/// GameObject.Find result, so any value assigned in the editor would be replaced.
	/// </summary>
	[HideInInspector]
	public GameObject MiniGameBackGroundSound;
	[HideInInspector]
	public GameObject BackGroundSound;
	[HideInInspector]
	public GameObject ActBackGroundSound;
	[HideInInspector]
	public GameObject WalkSound;
	[HideInInspector]
	public GameObject Sfx1;
	[HideInInspector]
	public GameObject Sfx2;
	[HideInInspector]
	public GameObject Sfx3;
	[HideInInspector]
	public GameObject Sfx4;
	[HideInInspector]
	public GameObject Sfx5;
	[HideInInspector]
	public GameObject Sfx6;
	public static GameObject soundManagerGm;
    /// <summary>
    /// Holds one flag each for Sfx1 to Sfx4 and none for Sfx5 or Sfx6. PauseSounds sets a flag for
    /// each effect it paused, PlayMusicSfx skips a player whose flag is set, and ResumeSound clears
    /// them all.
    /// </summary>
    private bool[] wasSfxPlaying = null;

	// singleton
	private static SoundManager instance;
    
	void Awake()
	{
        // Sets the frame rate cap as a side effect of this component waking, so any other
        // component that changes targetFrameRate earlier is overridden here.
        Application.targetFrameRate=60;
		// GameObject.Find only returns active objects, so each named object must be active in the
		// loaded scene when Awake runs. Every later GetComponent call on these fields depends on
		// it.
		BackGroundSound = GameObject.Find ("BackGroundSound");
		ActBackGroundSound = GameObject.Find ("ActBackGroundSound");
		MiniGameBackGroundSound = GameObject.Find ("MiniGameBackGroundSound");
		WalkSound = GameObject.Find ("WalkSound");
		Sfx1 = GameObject.Find ("SFX1");
		Sfx2 = GameObject.Find ("SFX2");
		Sfx3 = GameObject.Find ("SFX3");
		Sfx4 = GameObject.Find ("SFX4");
		Sfx5 = GameObject.Find ("SFX5");
		Sfx6 = GameObject.Find ("SFX6");
        // Sized to four so that index 0 to 3 lines up with Sfx1 to Sfx4 in PauseSounds,
        // ResumeSound and PlayMusicSfx.
        wasSfxPlaying = new bool[4];
		// Stops the walk loop so it stays silent until playWalk is called.
		WalkSound.GetComponent<AudioSource>().audio.Stop ();
        // Must run after the lookups above because it writes a volume to every player, which also
        // means stored volume settings apply from the first frame.
        UpdateVolumeSet();
	}
    
	public static SoundManager soundManagerObject
	{
		get
		{
			// The first access searches the scene. If no SoundManager exists, the getter returns
			// null and searches again on the next access.
			if (instance == null) {
				instance = GameObject.FindObjectOfType<SoundManager>();
			}
			return instance;
		}
	}

	IEnumerator BackGroundSfx(string SoundName,bool loop)
    {

		// Resources.Load is synchronous, so the clip is ready before the yield. The name must
		// match an asset under a Resources/Sound folder.
		AudioClip Clip = (AudioClip)Resources.Load("Sound/" + SoundName);

		yield return Clip;

		// A new ambience is ignored while another is still playing, so callers must call stopSound
		// or StopSound before switching areas.
		if(!BackGroundSound.GetComponent<AudioSource>().audio.isPlaying)
		{
			BackGroundSound.GetComponent<AudioSource>().loop = loop;
			BackGroundSound.GetComponent<AudioSource>().clip = Clip;
			BackGroundSound.GetComponent<AudioSource>().audio.Play();
		}

	}

	IEnumerator MiniGameBackGroundSfx(string SoundName,bool loop)
	{
		AudioClip Clip = (AudioClip)Resources.Load("Sound/" + SoundName);
		
		yield return Clip;

		// Shares the idle rule of the other background coroutines, so a repeated
		// MiniGameBackGround call while the music runs does not restart it.
		if(!MiniGameBackGroundSound.GetComponent<AudioSource>().audio.isPlaying)
		{
			MiniGameBackGroundSound.GetComponent<AudioSource>().loop = loop;
			MiniGameBackGroundSound.GetComponent<AudioSource>().clip = Clip;
			MiniGameBackGroundSound.GetComponent<AudioSource>().audio.Play();
		}
	}

	public void MiniGameBackGroundStop()
	{
		if(MiniGameBackGroundSound.GetComponent<AudioSource>().audio.isPlaying)
		{
			MiniGameBackGroundSound.GetComponent<AudioSource>().audio.Stop();
		}
	}
    /// <summary>
    /// PlayBackgroundSound and PauseBackgroundSound act on the ambience and act players as a pair
    /// and leave the mini-game player untouched.
    /// </summary>
    public void PlayBackgroundSound()
    {
        if (BackGroundSound.GetComponent<AudioSource>().audio != null)
        {
            BackGroundSound.GetComponent<AudioSource>().audio.Play();
        }
        if (ActBackGroundSound.GetComponent<AudioSource>().audio != null)
        {
            ActBackGroundSound.GetComponent<AudioSource>().audio.Play();
        }
    }
    public void PauseBackgroundSound()
    {
        if (BackGroundSound.GetComponent<AudioSource>().audio!=null)
        {
            BackGroundSound.GetComponent<AudioSource>().audio.Pause();
        }
        if (ActBackGroundSound.GetComponent<AudioSource>().audio != null)
        {
            ActBackGroundSound.GetComponent<AudioSource>().audio.Pause();
        }
    }
	IEnumerator ActBackGroundSfx(string SoundName,bool loop)
	{
		AudioClip Clip = (AudioClip)Resources.Load("Sound/" + SoundName);
		
		yield return Clip;
		
		if(!ActBackGroundSound.GetComponent<AudioSource>().audio.isPlaying)
		{
			ActBackGroundSound.GetComponent<AudioSource>().loop = loop;
			ActBackGroundSound.GetComponent<AudioSource>().clip = Clip;
			ActBackGroundSound.GetComponent<AudioSource>().audio.Play();
		}
		
	}
	/// <summary>
	/// Uses the same player as the act music, so a video's clip is dropped while act or menu music
	/// is playing. StopActSound frees the player first.
	/// </summary>
	public void videoAudioPlay(AudioClip Clip,bool loop=false)
	{
		if(!ActBackGroundSound.GetComponent<AudioSource>().audio.isPlaying)
		{
			ActBackGroundSound.GetComponent<AudioSource>().loop = loop;
			ActBackGroundSound.GetComponent<AudioSource>().clip = Clip;
			ActBackGroundSound.GetComponent<AudioSource>().audio.Play();
		}
	}

	/// <summary>
	/// The first idle player among SFX1 to SFX6 takes the clip; one that PauseSounds paused is busy.
	/// When all six are busy, the sound is dropped without notice.
	/// </summary>
	IEnumerator PlayMusicSfx(string SoundName,bool loop)
    {

		AudioClip Clip = (AudioClip)Resources.Load("Sound/" + SoundName);

		yield return Clip;
		// Players are tried in order and the first match wins. For example, with Sfx1 playing and
		// Sfx2 flagged as paused, the clip goes to Sfx3.
		if(!Sfx1.GetComponent<AudioSource>().audio.isPlaying && !wasSfxPlaying[0])
		{
			Sfx1.GetComponent<AudioSource>().loop = loop;
			Sfx1.GetComponent<AudioSource>().clip = Clip;
			Sfx1.GetComponent<AudioSource>().audio.Play();

		}else if(!Sfx2.GetComponent<AudioSource>().audio.isPlaying && !wasSfxPlaying[1])
		{
			Sfx2.GetComponent<AudioSource>().loop = loop;
			Sfx2.GetComponent<AudioSource>().clip = Clip;
			Sfx2.GetComponent<AudioSource>().audio.Play();

		}else if(!Sfx3.GetComponent<AudioSource>().audio.isPlaying && !wasSfxPlaying[2])
		{
			Sfx3.GetComponent<AudioSource>().loop = loop;
			Sfx3.GetComponent<AudioSource>().clip = Clip;
			Sfx3.GetComponent<AudioSource>().audio.Play();
		}
		else if(!Sfx4.GetComponent<AudioSource>().audio.isPlaying && !wasSfxPlaying[3])
		{
			Sfx4.GetComponent<AudioSource>().loop = loop;
			Sfx4.GetComponent<AudioSource>().clip = Clip;
			Sfx4.GetComponent<AudioSource>().audio.Play();
		}
		else if(!Sfx5.GetComponent<AudioSource>().audio.isPlaying)
		{
			Sfx5.GetComponent<AudioSource>().loop = loop;
			Sfx5.GetComponent<AudioSource>().clip = Clip;
			Sfx5.GetComponent<AudioSource>().audio.Play();
		}
		else if(!Sfx6.GetComponent<AudioSource>().audio.isPlaying)
		{
			Sfx6.GetComponent<AudioSource>().loop = loop;
			Sfx6.GetComponent<AudioSource>().clip = Clip;
			Sfx6.GetComponent<AudioSource>().audio.Play();
		}
		
	}

	/// <summary>
	/// Takes Sfx4 unconditionally, replacing whatever clip it held even mid-play. StopSfxInLoop
	/// undoes this by stopping the player and clearing its clip.
	/// </summary>
	IEnumerator PlayMusicSfxInLoop(string SoundName)
	{
		
		AudioClip Clip = (AudioClip)Resources.Load("Sound/" + SoundName);
		
		yield return Clip;
		
			Sfx4.GetComponent<AudioSource>().loop = true;
			Sfx4.GetComponent<AudioSource>().clip = Clip;
			Sfx4.GetComponent<AudioSource>().audio.Play();
	}

	public void UpdateVolumeSet()
	{

		// Each volume is a category setting times the global setting, and a missing key counts as
		// 1.0. For example, MusicVol 0.5 with GlobalVol 0.8 gives 0.4 on both music players.
		MiniGameBackGroundSound.GetComponent<AudioSource>().audio.volume=PlayerPrefs.GetFloat("MusicVol",1.0f) *PlayerPrefs.GetFloat("GlobalVol",1.0f);
		ActBackGroundSound.GetComponent<AudioSource>().audio.volume=PlayerPrefs.GetFloat("MusicVol",1.0f) *PlayerPrefs.GetFloat("GlobalVol",1.0f);
		BackGroundSound.GetComponent<AudioSource>().audio.volume=PlayerPrefs.GetFloat("AmbientVol",1.0f) *PlayerPrefs.GetFloat("GlobalVol",1.0f);
		Sfx1.GetComponent<AudioSource>().audio.volume=PlayerPrefs.GetFloat("EffectsVol",1.0f) *PlayerPrefs.GetFloat("GlobalVol",1.0f);
		Sfx2.GetComponent<AudioSource>().audio.volume=PlayerPrefs.GetFloat("EffectsVol",1.0f) *PlayerPrefs.GetFloat("GlobalVol",1.0f);
		Sfx3.GetComponent<AudioSource>().audio.volume=PlayerPrefs.GetFloat("EffectsVol",1.0f) *PlayerPrefs.GetFloat("GlobalVol",1.0f);
		Sfx4.GetComponent<AudioSource>().audio.volume=PlayerPrefs.GetFloat("EffectsVol",1.0f) *PlayerPrefs.GetFloat("GlobalVol",1.0f);
		Sfx5.GetComponent<AudioSource>().audio.volume=PlayerPrefs.GetFloat("EffectsVol",1.0f) *PlayerPrefs.GetFloat("GlobalVol",1.0f);
		Sfx6.GetComponent<AudioSource>().audio.volume=PlayerPrefs.GetFloat("EffectsVol",1.0f) *PlayerPrefs.GetFloat("GlobalVol",1.0f);
		WalkSound.GetComponent<AudioSource>().audio.volume=PlayerPrefs.GetFloat("EffectsVol",1.0f) *PlayerPrefs.GetFloat("GlobalVol",1.0f);
	}

	/// <summary>
	/// Each setter stores its value and then reapplies every volume, so players that are already
	/// sounding change level at once.
	/// </summary>
	public void MusicVolSet(float Volume)
	{
		PlayerPrefs.SetFloat("MusicVol", Volume);
		UpdateVolumeSet();
	}


	public void EffectsVolSet(float Volume)
	{
		PlayerPrefs.SetFloat("EffectsVol", Volume);
		UpdateVolumeSet();
	}


	public void AmbientVolSet(float Volume)
	{
		PlayerPrefs.SetFloat("AmbientVol", Volume);
		UpdateVolumeSet();
	}

	public void GlobalVolSet(float Volume)
	{
		PlayerPrefs.SetFloat("GlobalVol", Volume);
		UpdateVolumeSet();
	}

	public void MiniGameBackGround()
	{
		// Each wrapper below passes an asset name under Sound/ and a loop flag to one of the
		// coroutines, so renaming an asset means changing the string here.
		StartCoroutine(MiniGameBackGroundSfx("Music_Minigame",true));
	}
	public void playMainMenuBackGround()
	{
		StartCoroutine(ActBackGroundSfx("MainMenu",true));
	}

	public void playAct1BackGround()
	{
		StartCoroutine(ActBackGroundSfx("BackGroundAct1",true));
	}


	public void playAct2BackGround()
	{
		StartCoroutine(ActBackGroundSfx("BackGroundAct2",true));
	}


	public void playForestBackGround()
	{
		StartCoroutine(BackGroundSfx("BackgroundForest",true));
	}

	public void playCityBackGround()
	{
		StartCoroutine(BackGroundSfx("BackgroundCity",true));
	}

	public void playSubrubBackGround()
	{
		StartCoroutine(BackGroundSfx("BackgroundSubrub",true));
	}

	public void PlayMiniGameCompileSound()
	{
		StartCoroutine(PlayMusicSfx("Effect_Minigame_Compiling",false));
	}

	public void PlayMiniGameDragSound()
	{
		StartCoroutine(PlayMusicSfx("Effect_Minigame_CodemonsterPickup",false));
	}

	public void PlayMiniCorrectSound()
	{
		StartCoroutine(PlayMusicSfx("Effect_Correct_Mini",false));
	}

	public void PlayMiniIncorrectSound()
	{
		StartCoroutine(PlayMusicSfx("Effect_Incorrect_Mini",false));
	}

	public void playCharacterChange()
	{
		StartCoroutine(PlayMusicSfx("CharacterChange",false));
	}

	public void playJump()
	{
		StartCoroutine(PlayMusicSfx("Jump",false));
	}
	public void playJumpBot()
	{
		StartCoroutine(PlayMusicSfx("JumpBot",false));
	}

	public void playJumpPad()
	{
		StartCoroutine(PlayMusicSfx("JumpPad",false));
	}

	public void playKelvin()
	{
		StartCoroutine(PlayMusicSfx("Kelvin",false));
	}

	public void playNewtonHitNothing()
	{
		StartCoroutine(PlayMusicSfx("NewtonHitNothing",false));
	}

	public void playNewtonHitIce()
	{
		StartCoroutine(PlayMusicSfx("NewtonHitIce",false));
	}
	public void playNewtonHitWood()
	{
		StartCoroutine(PlayMusicSfx("NewtonHitWood",false));
	}

	public void playNewtonHitMetal()
	{
		StartCoroutine(PlayMusicSfx("NewtonHitMetal",false));
	}
	public void playNewtonHitRubber()
	{
		StartCoroutine(PlayMusicSfx("NewtonHitRubber",false));
	}

	public void playNewtonHitStone()
	{
		StartCoroutine(PlayMusicSfx("NewtonHitStone",false));
	}
	public void playNewtonHitGlass()
	{
		StartCoroutine(PlayMusicSfx("NewtonHitGlass",false));
	}

	public void playNewtonHitCoal()
	{
		StartCoroutine(PlayMusicSfx("NewtonHitCoal",false));
	}
    
	public void PlayDestructionDenied()
	{
		StartCoroutine(PlayMusicSfx("Effect_CantHit",false));
	}
    
	public void ActiveTerminal()
	{
		StartCoroutine(PlayMusicSfx("ActiveTerminal",false));
	}

	public void CheckPoint()
	{
		StartCoroutine(PlayMusicSfx("CheckPoint",false));
	}

	public void Portal()
	{
		StartCoroutine(PlayMusicSfx("Portal",false));
	}

	public void CodeMonster()
	{
		StartCoroutine(PlayMusicSfx("Codemonster",false));
	}

	public void Buttonclick()
	{
		StartCoroutine(PlayMusicSfx("Buttonclick",false));
	}

	/// <summary>
	/// The only effect started with loop set to true. It keeps its player busy, and PlayMusicSfx
	/// keeps skipping that player until StopSFX or StopSound stops it.
	/// </summary>
	public void MovingPlatform()
	{
		StartCoroutine(PlayMusicSfx("MovingPlatform",true));
	}

	public void FallDown()
	{
		StartCoroutine(PlayMusicSfx("FallDown",false));
	}

	public void Pause()
	{
		StartCoroutine(PlayMusicSfx("Pause",false));
	}

	public void PauseUn()
	{
		StartCoroutine(PlayMusicSfx("PauseUn",false));
	}

	/// <summary>
	/// Plays the same asset as PlayMiniGameDragSound.
	/// </summary>
	public void CodeMonsterCollection()
	{
		StartCoroutine(PlayMusicSfx("Effect_Minigame_CodemonsterPickup",false));
	}
    
	public void LumenHit()
	{
		StartCoroutine(PlayMusicSfx("Effect_Light_Area_Lumen",false));
	}
	
	public void DezibleHit()
	{
		StartCoroutine(PlayMusicSfx("Effect_Wind_Obstacle_Dezibel",false));
	}
    
	public void playSwitch()
	{
		StartCoroutine(PlayMusicSfx("Switch",false));
	}
	
	public void EditorMoveObject()
	{
		StartCoroutine(PlayMusicSfx("Editor_Move",false));
	}
	
	public void EditorDropdownopen()
	{
		StartCoroutine(PlayMusicSfx("Editor_Open_Dropdown_Menu",false));
	}
    
	public void LevelEndWin()
	{
		StartCoroutine(PlayMusicSfx("LevelEnd_Win",false));
	}
	
	/// <summary>
	/// Only swaps the walk clip and does not start playback; playWalk starts it.
	/// </summary>
	public void SoundBot()
	{
		AudioClip Clip = (AudioClip)Resources.Load("Sound/WalkBot");
		WalkSound.GetComponent<AudioSource>().audio.clip = Clip;
	}
	
	public void SoundPlayer()
	{
		AudioClip Clip = (AudioClip)Resources.Load("Sound/Walk");
		WalkSound.GetComponent<AudioSource>().audio.clip = Clip;
	}
	
	/// <summary>
	/// Plays whichever clip SoundBot or SoundPlayer last set, or the clip already on the object if
	/// neither has been called.
	/// </summary>
	public void playWalk()
	{
		WalkSound.GetComponent<AudioSource>().audio.Play();
	}
	
	public void stopWalk()
	{
		WalkSound.GetComponent<AudioSource>().audio.Stop();
	}
	
	/// <summary>
	/// Callers can poll this to avoid restarting the walk loop every frame.
	/// </summary>
	public bool isWalkPlaying()
	{
		return WalkSound.GetComponent<AudioSource>().audio.isPlaying;
	}

	/// <summary>
	/// Stops the ambience, act and walk players in every case. Effects are stopped unless ignoreSFX
	/// is true, and the mini-game music is left to MiniGameBackGroundStop.
	/// </summary>
	public void StopSound(bool ignoreSFX =false)
	{
		if(!ignoreSFX){
			StopSFX();
		}
		stopSound();
		StopActSound();
		StopWalkSound();
	}
	public void StopActSound()
	{
		if(ActBackGroundSound.GetComponent<AudioSource>().audio.isPlaying)
		{
			ActBackGroundSound.GetComponent<AudioSource>().audio.Stop();
		}
	}
	
	public void StopWalkSound()
	{
		if(WalkSound.GetComponent<AudioSource>().audio.isPlaying)
		{
			WalkSound.GetComponent<AudioSource>().audio.Stop();
		}
	}
	
	public void StopSFX()
	{
		if(Sfx1.GetComponent<AudioSource>().audio.isPlaying)
		{
			Sfx1.GetComponent<AudioSource>().audio.Stop();
		}
		if(Sfx2.GetComponent<AudioSource>().audio.isPlaying)
		{
			Sfx2.GetComponent<AudioSource>().audio.Stop();
		}
		
		if(Sfx3.GetComponent<AudioSource>().audio.isPlaying)
		{
			Sfx3.GetComponent<AudioSource>().audio.Stop();
		}
		
		if(Sfx4.GetComponent<AudioSource>().audio.isPlaying)
		{
			Sfx4.GetComponent<AudioSource>().audio.Stop();
		}
		
		if(Sfx5.GetComponent<AudioSource>().audio.isPlaying)
		{
			Sfx5.GetComponent<AudioSource>().audio.Stop();
		}
		
		if(Sfx6.GetComponent<AudioSource>().audio.isPlaying)
		{
			Sfx6.GetComponent<AudioSource>().audio.Stop();
		}
	}

	/// <summary>
	/// Clearing the clip makes PauseSounds and ResumeSound skip Sfx4, because both of them require
	/// a non-null clip.
	/// </summary>
	public void StopSfxInLoop()
	{
		if(Sfx4.GetComponent<AudioSource>().audio.isPlaying)
		{
			Sfx4.GetComponent<AudioSource>().audio.Stop();
		}
		
		if(Sfx4.GetComponent<AudioSource>().audio.clip){
			Sfx4.GetComponent<AudioSource>().audio.clip=null;
		}

	}
	
	public void stopSound()
	{
		if(BackGroundSound.GetComponent<AudioSource>().audio.isPlaying)
		{
			BackGroundSound.GetComponent<AudioSource>().audio.Stop();
		}
	}

	/// <summary>
	/// Only effects that have a clip and are sounding get a flag. An idle player therefore stays
	/// free for new effects, while a paused one stays reserved.
	/// </summary>
	public void PauseSounds(){
		if(BackGroundSound.GetComponent<AudioSource>().audio.clip != null){
			BackGroundSound.GetComponent<AudioSource>().audio.Pause();
		}

		if(Sfx1.GetComponent<AudioSource>().audio.clip != null && Sfx1.GetComponent<AudioSource>().audio.isPlaying){
            wasSfxPlaying[0] = true;
			Sfx1.GetComponent<AudioSource>().audio.Pause();
		}

		if(Sfx2.GetComponent<AudioSource>().audio.clip != null && Sfx2.GetComponent<AudioSource>().audio.isPlaying){
            wasSfxPlaying[1] = true;
			Sfx2.GetComponent<AudioSource>().audio.Pause();
		}

		if(Sfx3.GetComponent<AudioSource>().audio.clip != null && Sfx3.GetComponent<AudioSource>().audio.isPlaying){
            wasSfxPlaying[2] = true;
			Sfx3.GetComponent<AudioSource>().audio.Pause();
		}

		if(Sfx4.GetComponent<AudioSource>().audio.clip != null && Sfx4.GetComponent<AudioSource>().audio.isPlaying){
            wasSfxPlaying[3] = true;
			Sfx4.GetComponent<AudioSource>().audio.Pause();
		}
	}

	/// <summary>
	/// Restarts only the players whose flag PauseSounds set and that still hold a clip.
	/// </summary>
	public void ResumeSound(){
		if(Sfx1.GetComponent<AudioSource>().audio.clip != null && wasSfxPlaying[0]){
			Sfx1.GetComponent<AudioSource>().audio.Play();
		}
		
		if(Sfx2.GetComponent<AudioSource>().audio.clip != null && wasSfxPlaying[1]){
			Sfx2.GetComponent<AudioSource>().audio.Play();
		}
		
		if(Sfx3.GetComponent<AudioSource>().audio.clip != null && wasSfxPlaying[2]){
			Sfx3.GetComponent<AudioSource>().audio.Play();
		}
		
		if(Sfx4.GetComponent<AudioSource>().audio.clip != null && wasSfxPlaying[3]){
			Sfx4.GetComponent<AudioSource>().audio.Play();
		}

		// Clearing every flag releases the reserved players to PlayMusicSfx and starts the next
		// pause from a clean state.
		for(int i = 0; i < wasSfxPlaying.Length; i++){
			wasSfxPlaying[i] = false;
		}
	}
}
