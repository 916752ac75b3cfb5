/*
 * Persists progress and settings in PlayerPrefs under numbered keys; Save and Load walk the same
 * slot order, so a slot's number fixes which value it holds.
 */
using UnityEngine;

public class LocalStoreManager : SingleInstance<LocalStoreManager> {

    private const string SAVE_KEY = "save_key_{0}";

    private DataModel model;

    private int saveIndex;

    public int loginCount = 1;

    public int shakeState = 1;

    public void Init() {
        model = SingleInstance<DataModel>.Instance;

        Load();
    }

    public void Save() {
        saveIndex = 0;
        PlayerPrefs.SetInt(string.Format(SAVE_KEY, saveIndex++), model.currentLevel);
        PlayerPrefs.SetInt(string.Format(SAVE_KEY, saveIndex++), model.bestScore);

        PlayerPrefs.SetInt(string.Format(SAVE_KEY, saveIndex++), loginCount);
        PlayerPrefs.SetInt(string.Format(SAVE_KEY, saveIndex++), shakeState);

        PlayerPrefs.Save();
    }

    public void Load() {
        saveIndex = 0;
        // A missing key yields -1, which maps to level 1 on first launch.
        model.currentLevel = PlayerPrefs.GetInt(string.Format(SAVE_KEY, saveIndex++), -1);
        if (model.currentLevel == -1) {
            model.currentLevel = 1;
        }

        model.bestScore = PlayerPrefs.GetInt(string.Format(SAVE_KEY, saveIndex++), 0);
        loginCount = PlayerPrefs.GetInt(string.Format(SAVE_KEY, saveIndex++), 1);
        // Counts this launch, so the first launch reports 2.
        loginCount++;
        // Defaults to 0 when unsaved, so Shake does nothing until a 1 is saved, although the
        // field's initializer is 1.
        shakeState = PlayerPrefs.GetInt(string.Format(SAVE_KEY, saveIndex++), 0);
    }
}
