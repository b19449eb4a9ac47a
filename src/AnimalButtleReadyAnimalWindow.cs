/*
 * Shows the player's chosen animal in the battle-ready window and a marker for whether it goes
 * first. Awake hides the marker objects and then picks the sprite and name from the animal_id
 * setting; First toggles the marker and stores the flag that AnimalFirst reads back.
 */
using UnityEngine;
using TeldaDor;

public class AnimalButtleReadyAnimalWindow : MonoSingleton<AnimalButtleReadyAnimalWindow>
{
    public GameObject batFirstLabelObject;
    public GameObject activeFrameObject;
    public UI2DSprite playerSprite; //玩家精灵
    public UILocalize localize; //语言表

    private bool mFirst;

    void Awake()
    {
        batFirstLabelObject.SetActive(false);
        activeFrameObject.SetActive(false);
        Sprite[] sprites = Resources.LoadAll<Sprite>("Sprite/AnimalButtle");

        int currentAnimalID = GM.GJ.GetConfigur<int>("animal_id", null);
        // animal_id is 1-based, so id 3 selects sprites[2] and the third localize key; an id of 0
        // or one above the loaded sprite count throws.
        this.playerSprite.sprite2D = sprites[currentAnimalID - 1];
        this.localize.key = CommonConstants.ANIMAL_LOCALIZE_ARRAY[currentAnimalID - 1];
    }

    public bool First { 
        set
        {
            this.batFirstLabelObject.SetActive(value);
            this.activeFrameObject.SetActive(value);
            this.mFirst = value;
        } 
    }

    public bool AnimalFirst
    {
        get
        {
            return mFirst;
        }
    }
}
