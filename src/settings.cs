/// <summary>
/// Serializable record of player options, progress and per-mode flags, with a routine that restores
/// defaults. ResetAllSettingsByDefault runs four resets in order: display, audio and language
/// values are copied from the default fields, the per-enemy defeat counters are zeroed, the
/// collectible list is rebuilt as 16 false entries, and level, completion and info flags go back to
/// their starting state. The collectible list must already exist, because the reset clears it
/// rather than creating it.
/// </summary>
[System.Serializable]
public class settings {
    public float brightness;
    public float contrast;
    public float saturation;
    public float musicVolume;
    public float fxVolume;
    /// <summary>
    /// Starts at 0, but ResetSettings overwrites it with defaultLanguage.
    /// </summary>
    public int language = 0;
    public int defaultLanguage;

    public float defaultBrightness = 0.8f;
    public float defaultContrast = 0.5f;
    public float defaultSaturation = 1;
    public float defaultMusicVolume = 1;
    public float defaultFxVolume = 1;

    public int defeatedPEPINO1;
    public int defeatedARQUERO;
    public int defeatedACORAZADO;
    public int defeatedNABO;
    public int defeatedCHILI;
    public int defeatedACORAZADOBOSS;
    public int defeatedPUERRO;
    public int defeatedCOLIFLOR1;
    public int defeatedCOLIFLOR2;
    public int defeatedCHILIBOSS;
    public int defeatedSHOGUN;

    public System.Collections.Generic.List< bool > collectibles;
    public bool allCollectibles;

    public int _objectsTouched;
    /// <summary>
    /// Property over the public backing field; both names read and write the same value.
    /// </summary>
    public int objectsTouched { get { return _objectsTouched; } set { _objectsTouched = value; } }
	
	public int maxLevelOpen;
	public int actualLevelOpen;

    public bool gameCompleted;
    public int textureNumber;

    public bool showedInfoGameCompleted;
    public bool showedInfoAllCollectibles;
    
    
    public bool playingPRO;

    public bool cameFromShogun;

    public int numberOfPlayers;

    public bool configuredController;

    /// <summary>
    /// Sized to ten entries only by ResetProMode and ResetCoopMode, which ResetAllSettingsByDefault
    /// does not call.
    /// </summary>
    public System.Collections.Generic.List< bool > playedinPRO;
    public System.Collections.Generic.List< bool > playedinCOOP;

    public void ResetAllSettingsByDefault() {
        ResetSettings();
        ResetEnemiesDefeated();
        ResetCollectibles();
        ResetOthers();
    }
    private void ResetSettings() {
        brightness = defaultBrightness;
        contrast = defaultContrast;
        saturation = defaultSaturation;
        musicVolume = defaultMusicVolume;
        fxVolume = defaultFxVolume;
        language = defaultLanguage;
    }
    private void ResetEnemiesDefeated() {
        defeatedPEPINO1 = 0;
        defeatedARQUERO = 0;
        defeatedACORAZADO = 0;
        defeatedNABO = 0;
        defeatedCHILI = 0;
        defeatedACORAZADOBOSS = 0;
        defeatedPUERRO = 0;
        defeatedCOLIFLOR1 = 0;
        defeatedCOLIFLOR2 = 0;
        defeatedCHILIBOSS = 0;
        defeatedSHOGUN = 0;
    }
    private void ResetCollectibles() {
        collectibles.Clear();
        // Fixed count of 16 slots, so collectibles[15] is the last valid index afterwards.
        for(int i = 0; i < 16; ++i) {
            collectibles.Add(false);
        }
        allCollectibles = false;
    }
    private void ResetProMode() {
        playedinPRO.Clear();
        for(int i = 0; i < 10; ++i) {
            playedinPRO.Add(false);
        }
    }
    private void ResetCoopMode() {
        playedinCOOP.Clear();
        for(int i = 0; i < 10; ++i) {
            playedinCOOP.Add(false);
        }
    }
    private void ResetOthers() {
        // Levels are counted from 1: after a reset only level 1 is open and current.
        maxLevelOpen = 1;
        actualLevelOpen = 1;
        gameCompleted = false;
        showedInfoGameCompleted = false;
        showedInfoAllCollectibles = false;
        playingPRO = false;
        // textureNumber, numberOfPlayers and cameFromShogun are not touched here and keep their
        // values across a full reset.
        configuredController = false;
    }
}
