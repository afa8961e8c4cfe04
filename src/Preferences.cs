/*
 * Keeps game settings and progress in memory, backed by PlayerPrefs. A single lazily created
 * instance loads every key when it is built. Every property setter stores the new value and then
 * immediately rewrites and flushes all keys. Other scripts read and write their speeds, distances,
 * score, mode and palette index through Instance.
 */
using UnityEngine;

public class Preferences : MonoBehaviour
{
    /// <summary>
    /// Shared instance created on first access to Instance.
    /// </summary>
    static Preferences _instance;

    int _level;
    int _levelStartDistance;
    int _highScrore;
    float _speed;
    float _rotationSpeed;
    float _hurdleRotationSpeed;
    int _levelEndDistacne;
    int _basePartsSetValue;
    int _saveValues;
    int _playerNo;
    int _backGroundCount;
    int _gameOverValue;
    int _zooningValue;
    int _modeValue;
    int _hurdleValue;
    int _unlockScore;
    int _gameOver;
    /// <summary>
    /// The initial 1 is replaced by Load, which uses 0 when no Score key exists.
    /// </summary>
    int _score = 1;
    /// <summary>
    /// Private constructor, so the values are read from PlayerPrefs as soon as the instance exists.
    /// </summary>
    Preferences()
    {
        Load();
    }
    /// <summary>
    /// The first access builds and loads the instance; later accesses reuse it.
    /// </summary>
    public static Preferences Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Preferences();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Missing keys fall back to defaults: Level 1, Speed 0.3, and 0 for everything else.
    /// </summary>
    void Load()
    {
        _score = PlayerPrefs.GetInt("Score", 0);
        _level = PlayerPrefs.GetInt("Level", 1);
        _levelStartDistance = PlayerPrefs.GetInt("LevelStartDistance", 0);
        _highScrore = PlayerPrefs.GetInt("HighScore", 0);
        _speed = PlayerPrefs.GetFloat("Speed", 0.3f);
        _rotationSpeed = PlayerPrefs.GetFloat("RotationSpeed", 0);
        _hurdleRotationSpeed = PlayerPrefs.GetFloat("HurdleRotationSpeed",0);
        _saveValues = PlayerPrefs.GetInt("SaveValues", 0);
        _levelEndDistacne = PlayerPrefs.GetInt("LevelEndDistance", 0);
        _basePartsSetValue = PlayerPrefs.GetInt("BasePartsSetValue", 0);
        _playerNo = PlayerPrefs.GetInt("PlayerNo", 0);
        _backGroundCount = PlayerPrefs.GetInt("BackGroundCount", 0);
        _gameOverValue = PlayerPrefs.GetInt("GameOverValue", 0);
        _zooningValue = PlayerPrefs.GetInt("ZooningValue", 0);
        _modeValue =PlayerPrefs.GetInt("Mode", 0);
        _hurdleValue = PlayerPrefs.GetInt("HurdleValue", 0);
        _unlockScore=PlayerPrefs.GetInt("UnlockScore", 0);
        _gameOver = PlayerPrefs.GetInt("GameOver", 0);

    }

    /// <summary>
    /// Writes every key rather than only the one that changed, then flushes to storage.
    /// </summary>
    void Save()
    {
        PlayerPrefs.SetInt("Score", _score);
        PlayerPrefs.SetInt("Level", _level);
        PlayerPrefs.SetInt("LevelStartDistance", _levelStartDistance);
        PlayerPrefs.SetInt("HighScore", _highScrore);
        PlayerPrefs.SetFloat("Speed",  Speed);
        PlayerPrefs.SetFloat("RotationSpeed", RotationSpeed);
        PlayerPrefs.SetFloat("HurdleRotationSpeed", HurdleRotationSpeed);
        PlayerPrefs.SetInt("SaveValues", SaveValues);
        PlayerPrefs.SetInt("LevelEndDistance", _levelEndDistacne);
        PlayerPrefs.SetInt("BasePartsSetValue",_basePartsSetValue);
        PlayerPrefs.SetInt("PlayerNo",_playerNo);
        PlayerPrefs.SetInt("BackGroundCount",_backGroundCount);
        PlayerPrefs.SetInt("GameOverValue", _gameOverValue);
        PlayerPrefs.SetInt("ZooningValue", _zooningValue);
        PlayerPrefs.SetInt("Mode", _modeValue);
        PlayerPrefs.SetInt("HurdleValue", _hurdleValue);
        PlayerPrefs.SetInt("UnlockScore", _unlockScore);
        PlayerPrefs.SetInt("GameOver", _gameOver);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Deletes all stored keys, then reloads, which puts every field back to its Load default.
    /// </summary>
    public void Reset()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Load();
    }

    /// <summary>
    /// Get and set proporerties
    /// </summary>

   
    public int Score
    {
        get
        {
            return _score;
        }
        // As with every setter here, assigning saves all values at once.
        set
        {
            _score = value;
            Save();
        }
    }

   /// <summary>
   /// Separate from GameOverValue; PlyerController disables the hit part's colliders when this is
   /// 0.
   /// </summary>
   public int GameOver
    {
        get
        {
            return _gameOver;
        }
        set
        {
            _gameOver = value;
            Save();
        }
    }
    public int Level
    {
        get
        {
            return _level;
        }
        set
        {
            _level = value;
            Save();
        }
    }
    /// <summary>
    /// Length of a level run; PlyerController.Go adds it to the start z to get the finish.
    /// </summary>
    public int LevelStartDistance
    {
        get
        {
            return _levelStartDistance;
        }
        set
        {
            _levelStartDistance = value;
            Save();
        }
    }
    public int HighScore
    {
        get
        {
            return _highScrore;
        }
        set
        {
            _highScrore = value;
            Save();
        }
    }
    /// <summary>
    /// Forward step per frame used by PlyerController; SavingStartValues picks it from the target
    /// frame rate.
    /// </summary>
    public float Speed
    {
        get
        {
            return _speed;
        }
        set
        {
            _speed = value;
            Save();
        }
    }
    public float RotationSpeed
    {
        get
        {
            return _rotationSpeed;
        }
        set
        {
            _rotationSpeed = value;
            Save();
        }
    }

    public float HurdleRotationSpeed
    {
        get
        {
            return _hurdleRotationSpeed;
        }
        set
        {
            _hurdleRotationSpeed = value;
            Save();
        }
    }
    /// <summary>
    /// Stays 0 until SavingStartValues has written the first-run defaults; it then becomes 1.
    /// </summary>
    public int SaveValues
    {
        get
        {
            return _saveValues;
        }
        set
        {
            _saveValues = value;
            Save();
        }
    }
    /// <summary>
    /// Combined with the start z to give the distance shown on the HUD.
    /// </summary>
    public int LevelEndDistance
    {
        get
        {
            return _levelEndDistacne;
        }
        set
        {
            _levelEndDistacne = value;
            Save();
        }
    }
    public int BasePartSetValue
    {
        get
        {
            return _basePartsSetValue;
        }
        set
        {
            _basePartsSetValue = value;
            Save();
        }
    }
    public int PlayerNo
    {
        get
        {
            return _playerNo;
        }
        set
        {
            _playerNo = value;
            Save();
        }
    }
    public int BackGroundCount
    {
        get
        {
            return _backGroundCount;
        }
        set
        {
            _backGroundCount = value;
            Save();
        }
    }
    public int GameOverValue
    {
        get
        {
            return _gameOverValue;
        }
        set
        {
            _gameOverValue = value;
            Save();
        }


    }
    /// <summary>
    /// Palette index that ZooningManager uses into its color arrays, wrapping to 0.
    /// </summary>
    public int ZooningValue
    {
        get
        {
            return _zooningValue;
        }
        set
        {
            _zooningValue = value;
            Save();
        }
    }

    /// <summary>
    /// 0 is a finite level with a finish flag; any other value is endless.
    /// </summary>
    public int Mode
    {
        get
        {
            return _modeValue;
        }
        set
        {
            _modeValue = value;
            Save();
        }

    }
    public int HurdleValue
    {
        get
        {
            return _hurdleValue;
        }
        set
        {
            _hurdleValue = value;
            Save();
        }

    }
    public int UnlockScore
    {
        get
        {
            return _unlockScore;
        }
        set
        {
            _unlockScore = value;
            Save();
        }

    }
}
