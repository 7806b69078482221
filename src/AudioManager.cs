/*
 * Plays background music and named sound effects from clips loaded out of the "Audios" resources
 * folder, indexed by clip name. The on/off flag lives in the DataManager save data, so toggling it
 * persists, starts or stops the music, and notifies OnAudioStatusChanged listeners. Effects go to
 * one of three sources. Ordinary effects share one source, so a new one cuts off the previous one.
 * Combo calls and applause have their own sources and can overlap ordinary effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static Action<bool> OnAudioStatusChanged;

    /// <summary>
    /// The getter and setter read and write Managers.mDataManager, so the save data must already be
    /// loaded through InitGameData before this is used. Start is the first place that uses it.
    /// Setting the value also saves it, through DataManager's setter.
    /// </summary>
    public bool isAudioEnabled 
    {
        get { return Managers.mDataManager.isAudioEnabled; }
        set { 
            Managers.mDataManager.isAudioEnabled = value;
            ToggleBgMusic(value);
        }
    }

    public AudioSource musicAudioSource;

    public AudioSource effectAudioSource;

    public AudioSource comboEffectAudioSource;

    public AudioSource applauseEffectAudioSource;

    private Dictionary<string, AudioClip> audioClips;

    // Use this for initialization
    void Awake()
    {
        // Needs at least four AudioSource components on this object; fewer throws an index
        // exception. Their order among the components decides which one plays music, effects,
        // combos and applause.
        AudioSource[] audios = GetComponents<AudioSource>();
        musicAudioSource = audios[0];
        effectAudioSource = audios[1];
        comboEffectAudioSource = audios[2];
        applauseEffectAudioSource = audios[3];

        // The music source loops at 0.4 volume. The effect sources keep their own settings.
        musicAudioSource.volume = 0.4f;
        musicAudioSource.loop = true;

        audioClips = new Dictionary<string, AudioClip>();
        AudioClip[] clips = Resources.LoadAll<AudioClip>("Audios");
        foreach (AudioClip ac in clips)
        {
            // Clip names become the lookup keys used by PlayAudioEffect. Two clips with the same
            // name make Add throw, and Awake stops there.
            audioClips.Add(ac.name, ac);
        }
    }

    void Start()
    {
        // If no clip is named "music", the source keeps whatever clip it already had before
        // ToggleBgMusic plays it.
        if (audioClips.ContainsKey("music"))
        {
            musicAudioSource.clip = audioClips["music"];
        }
        ToggleBgMusic(isAudioEnabled);
    }

    public void ChangeAudioStatus()
    {
        // The setter persists the new value and starts or stops the music before listeners are
        // told, so they see the updated state.
        isAudioEnabled = !isAudioEnabled;
        if (OnAudioStatusChanged != null)
        {
            OnAudioStatusChanged(isAudioEnabled);
        }
    }

    private void ToggleBgMusic(bool b)
    {
        if (b)
            musicAudioSource.Play();
        else
            musicAudioSource.Stop();
    }

    public void PlayAudioEffect(AudioEffectType aeType)
    {
        // When audio is off, every effect is skipped. Music is handled separately by the setter.
        if (!isAudioEnabled)
        {
            return;
        }
        // Each case plays a fixed clip name only if that clip was loaded; a missing clip is
        // ignored silently. Effect types not listed here also do nothing. Reassigning the clip and
        // calling Play restarts that source, so rapid repeats of the same kind cut each other off.
        switch (aeType)
        {
            case AudioEffectType.emButtonClick:
                if (audioClips.ContainsKey("button_click"))
                {
                    effectAudioSource.clip = audioClips["button_click"];
                    effectAudioSource.Play();
                }
                break;
            case AudioEffectType.emPanelOpen:
                if (audioClips.ContainsKey("panel_open"))
                {
                    effectAudioSource.clip = audioClips["panel_open"];
                    effectAudioSource.Play();
                }
                break;
            case AudioEffectType.emPanelClose:
                if (audioClips.ContainsKey("panel_close"))
                {
                    effectAudioSource.clip = audioClips["panel_close"];
                    effectAudioSource.Play();
                }
                break;
            case AudioEffectType.emSelectStar:
                if (audioClips.ContainsKey("select_star"))
                {
                    effectAudioSource.clip = audioClips["select_star"];
                    effectAudioSource.Play();
                }
                break;
            case AudioEffectType.emGameStart:
                if (audioClips.ContainsKey("game_start"))
                {
                    effectAudioSource.clip = audioClips["game_start"];
                    effectAudioSource.Play();
                }
                break;
            case AudioEffectType.emPopStar:
                if (audioClips.ContainsKey("pop_star"))
                {
                    effectAudioSource.clip = audioClips["pop_star"];
                    effectAudioSource.Play();
                }
                break;
            case AudioEffectType.emBlockLanding:
                if (audioClips.ContainsKey("block_landing"))
                {
                    effectAudioSource.clip = audioClips["block_landing"];
                    effectAudioSource.Play();
                }
                break;
            case AudioEffectType.emHammer:
                if (audioClips.ContainsKey("hammer"))
                {
                    effectAudioSource.clip = audioClips["hammer"];
                    effectAudioSource.Play();
                }
                break;
            case AudioEffectType.emBrush:
                if (audioClips.ContainsKey("brush"))
                {
                    effectAudioSource.clip = audioClips["brush"];
                    effectAudioSource.Play();
                }
                break;
            case AudioEffectType.emExchange:
                if (audioClips.ContainsKey("exchange"))
                {
                    effectAudioSource.clip = audioClips["exchange"];
                    effectAudioSource.Play();
                }
                break;
            case AudioEffectType.emGameBalance:
                if (audioClips.ContainsKey("game_balance"))
                {
                    effectAudioSource.clip = audioClips["game_balance"];
                    effectAudioSource.Play();
                }
                break;
            // The combo cases use comboEffectAudioSource, so a combo call can sound over a pop or
            // landing effect.
            case AudioEffectType.emComboHeiHei:
                if (audioClips.ContainsKey("combo_heihei"))
                {
                    comboEffectAudioSource.clip = audioClips["combo_heihei"];
                    comboEffectAudioSource.Play();
                }
                break;
            case AudioEffectType.emComboGood:
                if (audioClips.ContainsKey("combo_good"))
                {
                    comboEffectAudioSource.clip = audioClips["combo_good"];
                    comboEffectAudioSource.Play();
                }
                break;
            case AudioEffectType.emComboCool:
                if (audioClips.ContainsKey("combo_cool"))
                {
                    comboEffectAudioSource.clip = audioClips["combo_cool"];
                    comboEffectAudioSource.Play();
                }
                break;
            case AudioEffectType.emComboGreat:
                if (audioClips.ContainsKey("combo_great"))
                {
                    comboEffectAudioSource.clip = audioClips["combo_great"];
                    comboEffectAudioSource.Play();
                }
                break;
            case AudioEffectType.emComboPerfect:
                if (audioClips.ContainsKey("combo_perfect"))
                {
                    comboEffectAudioSource.clip = audioClips["combo_perfect"];
                    comboEffectAudioSource.Play();
                }
                break;
            // Applause has its own source, so it can overlap both ordinary and combo effects.
            case AudioEffectType.emApplause:
                if (audioClips.ContainsKey("applause"))
                {
                    applauseEffectAudioSource.clip = audioClips["applause"];
                    applauseEffectAudioSource.Play();
                }
                break;
        }
    }

    /// <summary>
    /// Only exact matches trigger the lower tiers: 20, 45, 80 and 125. Every score from 180 up
    /// plays the top tier. For example, 45 plays combo_good, 100 plays nothing because it matches
    /// no case, and 240 plays combo_perfect.
    /// </summary>
    public void PlayComboEffect(int score)
    {
        if (score == 20)
            PlayAudioEffect(AudioEffectType.emComboHeiHei);
        else if (score == 45)
            PlayAudioEffect(AudioEffectType.emComboGood);
        else if (score == 80)
            PlayAudioEffect(AudioEffectType.emComboCool);
        else if (score == 125)
            PlayAudioEffect(AudioEffectType.emComboGreat);
        else if (score >= 180)
            PlayAudioEffect(AudioEffectType.emComboPerfect);
    }
}
