/*
 * Prepares and launches a downloadable game. GetTopGame stores the chosen entity and, after a
 * short delay, asks the shop service about it. Status 1 opens a detail page with the coin cost and
 * preview, and status 2 downloads the game's asset bundle behind a progress bar, then loads its
 * scene. CheckCoinGame asks the same service about game 8051 and only records the returned status
 * in preferences.
 */
using System.Collections;
using System.Collections.Generic;
using static GBEntities;
using LitJson;
using TeldaDor;
using UnityEngine;
using DRAVOVIA.NET;
using DRAVOVIA;

namespace DRAVOVIA.Main.UI {
	public class TopGameManager : MonoBehaviour {
        ABGameEntity mCurrentAbGameEntity = null;

        TopGameItem mCurrentItem = null;
		/// <summary>
		/// Only the first entry is used, as the item for game 8051.
		/// </summary>
		public TopGameItem[] _CurrentGameItem;
        public void Init() {
            mCurrentAbGameEntity = null;
            // Skipped once the CoinGameChecked preference is true.
            if (PlayerPrefsX.GetBool("CoinGameChecked", false) == false) {
                CheckCoinGame();
            }
        }

        public void CheckCoinGame() {
            ABGameEntity arrange_practice = new ABGameEntity(NET.ShopNetController.OFFLINE_GAME_TAG.arrange_practice, 8051, CommonConstants.SceneName.ArrangePractice.ToString(), true);

            // The handler is registered before the request is sent and calls
            // UnReg_GetOfflineGameInfo as soon as a reply arrives.
            GM.NM.ShopNet.Reg_GetOfflineGameInfo(delegate (JsonData data) {
                GM.NM.ShopNet.UnReg_GetOfflineGameInfo(null);

                if (data["status"].ToString().Equals("1")) {
                    Log.i("set to false arrange");
                    // The Assetbundle_<id> flag is set false for status 1 and true for status 2;
                    // any other status leaves it unchanged.
                    PlayerPrefsX.SetBool("Assetbundle_" + arrange_practice.GameId.ToString(), false);
                } else if (data["status"].ToString().Equals("2")) {
                    Log.i("set to true arrange");
                    PlayerPrefsX.SetBool("Assetbundle_" + arrange_practice.GameId.ToString(), true);
                }
            }, true);
            GM.NM.ShopNet.GetOfflineGameInfo(arrange_practice.GameTag);
        }
		public void GetTopGame(ABGameEntity gameItem) {
            mCurrentAbGameEntity = gameItem;
            
            int gameId = mCurrentAbGameEntity.GameId;
            // Any other id leaves mCurrentItem as it was.
            if (gameId == 8051) {
                mCurrentItem = _CurrentGameItem[0];
            }

            GM.PM.StartCoroutine(GetOfflineGameInfo());
		}

        IEnumerator GetOfflineGameInfo(){
			yield return new WaitForSeconds(0.5f);

            GM.NM.ShopNet.Reg_GetOfflineGameInfo(delegate (JsonData data) {
                GM.NM.ShopNet.UnReg_GetOfflineGameInfo(null);
                Log.w("get offline" + data["status"].ToString());
                if (data["status"].ToString().Equals("1")) {
                    mCurrentAbGameEntity.Cost = (int)data["coin"];
                    mCurrentAbGameEntity.PreviewUrl = NetManager.MEDIA_HOST + data["videoUrl"].ToString();
                    PlayerPrefsX.SetBool("Assetbundle_" + mCurrentAbGameEntity.GameId.ToString(), false);
                    GM.PM.OpenPage<Panel_TopGameDetail>(mCurrentAbGameEntity);
                } else if (data["status"].ToString().Equals("2")) {
                    // Status 2 without a url shows a toast, and neither sets the flag nor starts a
                    // download.
                    if (data["url"] == null) {
                        GM.PM.Toast("sorry, the url path is null");
                        return;
                    }
                    PlayerPrefsX.SetBool("Assetbundle_" + mCurrentAbGameEntity.GameId.ToString(), true);
                    mCurrentAbGameEntity.Url = data["url"].ToString();
                    DownloadGameAssetbundle();
                }
            }, true);
            GM.NM.ShopNet.GetOfflineGameInfo(mCurrentAbGameEntity.GameTag);
        }

		private void DownloadGameAssetbundle() {
            GM.NM.AbNet.Reg_DownloadAbSceneFinish(delegate (JsonData data2) {
                GM.NM.AbNet.UnReg_Reg_DownloadAbSceneFinish(null);
                GM.NM.AbNet.UnReg_DownloadAbSceneProgress(null);
                // An empty reply leaves the progress bar as it is, while an empty path hides it.
                if (data2.ToJson().Length != 0) {
                    if (!data2["path"].ToString().Equals(string.Empty)) {
                        mCurrentItem.CheckState();
                        string path = data2["path"].ToString();
                    } else {
                        mCurrentItem._Progress.gameObject.SetActive(false);
                        return;
                    }
                    // The scene loads only when the returned path is not empty.
                    Go2GameScene();
                }
            }, true);
            GM.NM.AbNet.Reg_DownloadAbSceneProgress(delegate (float data3) {
                // The bar starts full and empties as progress rises: progress 0.25 gives fill
                // 0.75.
                mCurrentItem._Progress.fillAmount = 1 - data3;
            }, true);
            mCurrentItem._Progress.fillAmount = 1;
            mCurrentItem._Progress.gameObject.SetActive(true);
            GM.NM.AbNet.DownLoadAbScene(mCurrentAbGameEntity.Url, mCurrentAbGameEntity.GameId);
		}

        private void Go2GameScene() {
            Log.i("mCurrentAbGameEntity.GameId:" + mCurrentAbGameEntity.GameId);
            // The game id goes to the database manager before the scene named by the entity loads.
            GM.DBM.LoadGame(mCurrentAbGameEntity.GameId);
            GM.PM.LoadScene(mCurrentAbGameEntity.Name, false);
        }
	}
}
