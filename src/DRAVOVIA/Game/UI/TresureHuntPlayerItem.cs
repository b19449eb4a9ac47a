/*
 * Shows one player's slot on the treasure hunt player board: name, portrait, a background color by
 * slot, and spawned UI effects for a sword attack, drain score, shield guard, shield stock and
 * bull skull. Each effect is a prefab added under its own spawn object. The stock and bull skull
 * refreshes clear or guard their spawns, so repeated calls do not stack icons.
 */
using DRAVOVIA;
using UnityEngine;
using static TeldaDor.GM;

namespace DRAVOVIA.Game.UI
{
    public class TresureHuntPlayerItem : GamePlayerItem
    {
        public UITexture _playerBack;
        public UIWidget _playerinfo;

        public GameObject EffectSpawn;

        public GameObject DrainScore;

        public GameObject SwordEffectSpawn;
        public GameObject SwordAttackEffect;

        public GameObject ShildSpawn;
        public GameObject ShildSpawn1;
        public GameObject ShildSpawn2;

        public GameObject DrainScoreSpawn;

        public GameObject ShildGuardSpawn;
        public GameObject _ShildItem;
        public GameObject ShildEffect;

        public GameObject BullSkullSpawn;
        public GameObject BullSkullItem;
        GameObject bullskull;

        public override void Init(int index, PlayerEntity info, bool self = false)
        {
            mIndex = index;
            _Name.text = info.nickname;
            // This dranetecId hides the player info widget but keeps the name and portrait.
            if (info.dranetecId.Equals("-10"))
            {
                _playerinfo.alpha = 0;
            }
            // Uses imagePass when set. Otherwise, unless _FakeTest is on, it loads a default
            // portrait indexed by slot in animal games or by entryPlayerId in other games.
            if (!string.IsNullOrEmpty(info.imagePass))
            {
                _Portrait.LoadPic(info.imagePass, false);
            }
            else if (!GJ.GameCtl._FakeTest)
            {
                int entryid = index;
                if (!GJ.AnimalGame)
                {
                    entryid = info.entryPlayerId;
                }
                _Portrait.LoadPic(_DefaultPortraits[entryid]);
            }

            SetBackGroundColor(mIndex);
        }

        /// <summary>
        /// Slots 1 to 4 get red, green, blue and yellow; any other index leaves the color
        /// unchanged.
        /// </summary>
        public void SetBackGroundColor(int index)
        {
            switch (index)
            {
                case 1:
                    _playerBack.color = Color.red;
                    break;
                case 2:
                    _playerBack.color = Color.green;
                    break;
                case 3:
                    _playerBack.color = Color.blue;
                    break;
                case 4:
                    _playerBack.color = Color.yellow;
                    break;
            }
        }

        public void PlaySwordEffect()
        {
            var swordattack = NGUITools.AddChild(SwordEffectSpawn, SwordAttackEffect);
        }

        /// <summary>
        /// The label is chosen case by case. A score of 0 shows "0" in cyan. In a switch round, 150
        /// shows "+150" in magenta. Otherwise 150 shows "-150" in cyan, while a negative value is
        /// printed as it is, so -150 also shows "-150".
        /// </summary>
        public void ShowDrainScore(int score, bool switchround)
        {
            var scoreobj = NGUITools.AddChild(DrainScoreSpawn, DrainScore);
            if (score == 0)
            {
                scoreobj.GetComponentInChildren<UILabel>().text = "0";
                scoreobj.GetComponentInChildren<UILabel>().color = Color.cyan;
            }
            else if (switchround)
            {
                scoreobj.GetComponentInChildren<UILabel>().text = "+" + score.ToString();
                scoreobj.GetComponentInChildren<UILabel>().color = Color.magenta;
            }
            else
            {
                string scorestring = "-" + score.ToString();
                if (score <= 0)
                {
                    scorestring = score.ToString();
                }
                scoreobj.GetComponentInChildren<UILabel>().text = scorestring;
                scoreobj.GetComponentInChildren<UILabel>().color = Color.cyan;
            }
        }

        /// <summary>
        /// The guard shield is a still copy of the stock icon, with its Animator turned off, and
        /// DeleteShildGuard removes it after 2.5 s.
        /// </summary>
        public void PlayShildEffect()
        {
            var shildeffect = NGUITools.AddChild(EffectSpawn, ShildEffect);
            var shild = NGUITools.AddChild(ShildGuardSpawn, _ShildItem);
            shild.GetComponentInChildren<Animator>().enabled = false;
            Invoke("DeleteShildGuard", 2.5f);
        }

        void DeleteShildGuard()
        {
            foreach (Transform child in ShildGuardSpawn.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// All three stock spawns are cleared first. A count of 1 fills ShildSpawn, and 2 fills
        /// ShildSpawn1 and ShildSpawn2. A count of 0 or above 2 shows none. Each icon plays
        /// "ShieldStock" from its start on layer 0.
        /// </summary>
        public void RefreshShildCount(int ShildCount)
        {
            foreach (Transform child in ShildSpawn.transform)
            {
                GameObject.Destroy(child.gameObject);
            }

            foreach (Transform child in ShildSpawn1.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
            
            foreach (Transform child in ShildSpawn2.transform)
            {
                GameObject.Destroy(child.gameObject);
            }

            switch (ShildCount)
            {
                case 2:
                    var shildItem2 = NGUITools.AddChild(ShildSpawn1, _ShildItem);
                    var shildItem3 = NGUITools.AddChild(ShildSpawn2, _ShildItem);
                    shildItem2.GetComponentInChildren<Animator>().Play(Animator.StringToHash("ShieldStock"), 0, 0);
                    shildItem3.GetComponentInChildren<Animator>().Play(Animator.StringToHash("ShieldStock"), 0, 0);
                    break;
                case 1:
                    var shildItem1 = NGUITools.AddChild(ShildSpawn, _ShildItem);
                    shildItem1.GetComponentInChildren<Animator>().Play(Animator.StringToHash("ShieldStock"), 0, 0);
                    break;
            }
        }

        /// <summary>
        /// The cached reference makes a count of 1 or more add the icon only once. A count of 0 or
        /// less forgets it and clears the spawn.
        /// </summary>
        public void RefreshBullSkull(int count)
        {
            if (count >= 1)
            {
                if (bullskull != null)
                    return;
                bullskull = NGUITools.AddChild(BullSkullSpawn, BullSkullItem);
            }
            else
            {
                bullskull = null;
                DeleteBullskull();
            }
        }

        void DeleteBullskull()
        {
            foreach (Transform child in BullSkullSpawn.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
        }
    }
}
