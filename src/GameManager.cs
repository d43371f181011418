using UnityEngine;
using System.IO;

/// <summary>
/// Carries the run's progress from scene to scene and saves it to one file. The first instance is
/// kept for the whole run; a later copy destroys itself.
/// </summary>
public class GameManager : MonoBehaviour {
    public static GameManager manager;

    public enum Playtype {normal, lives}
    public Playtype curPlaytype;

    public int prevScene;
    public int currentScene;
    //the door of the next scene that the player comes through
    public int doorNumber;
    public int bossCount;
    public int playerDeaths;

    public bool synBoss;
    public bool eyndBoss;
    public bool gwynBoss;
    public bool chiBoss;
    public bool huskFirst;
    public bool huskGirl;
    public bool huskBoy;
    public bool unlockModes;

    //set by Load: true when there is a save file
    public bool fileExists;

    void Awake()
    {
        if (manager == null)
        {
            manager = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (manager != this)
        {
            Destroy(gameObject);
        }
    }

    string SavePath()
    {
        return Path.Combine(Application.persistentDataPath, "playerInfo.dat");
    }

    //saves the progress along with the scene it was saved in, which continue loads
    public void Save()
    {
        currentScene = Application.loadedLevel;
        using (BinaryWriter file = new BinaryWriter(File.Create(SavePath())))
        {
            file.Write((int)curPlaytype);
            file.Write(currentScene);
            file.Write(doorNumber);
            file.Write(bossCount);
            file.Write(playerDeaths);
            foreach (bool flag in new[] {synBoss, eyndBoss, gwynBoss, chiBoss, huskFirst, huskGirl, huskBoy, unlockModes})
                file.Write(flag);
        }
    }

    public void Load()
    {
        fileExists = File.Exists(SavePath());
        if (!fileExists)
            return;
        using (BinaryReader file = new BinaryReader(File.OpenRead(SavePath())))
        {
            curPlaytype = (Playtype)file.ReadInt32();
            currentScene = file.ReadInt32();
            doorNumber = file.ReadInt32();
            bossCount = file.ReadInt32();
            playerDeaths = file.ReadInt32();
            synBoss = file.ReadBoolean();
            eyndBoss = file.ReadBoolean();
            gwynBoss = file.ReadBoolean();
            chiBoss = file.ReadBoolean();
            huskFirst = file.ReadBoolean();
            huskGirl = file.ReadBoolean();
            huskBoy = file.ReadBoolean();
            unlockModes = file.ReadBoolean();
        }
    }

    //clears the run's progress; the unlocked modes and the chosen playtype stay
    public void NewGameReset()
    {
        bossCount = 0;
        playerDeaths = 0;
        synBoss = false;
        eyndBoss = false;
        gwynBoss = false;
        chiBoss = false;
        huskFirst = false;
        huskGirl = false;
        huskBoy = false;
    }

    //gives the nine lives back
    public void LivesNineReset()
    {
        playerDeaths = 0;
    }
}
