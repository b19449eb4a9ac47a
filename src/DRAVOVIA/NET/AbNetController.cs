/*
 * Delivers a game's asset bundle to a local file, downloading only when needed. DownLoadAbScene
 * maps the game id to a local path. If a file is already there, it asks the server for its MD5 and
 * compares that with the local hash. A match reports the existing path; a mismatch, or a missing
 * file, streams a fresh copy. Callers register finish and progress handlers through the Reg/UnReg
 * pairs before calling it, and ReleaseDelegate clears both.
 */
using System;
using System.IO;
using TeldaDor;

using LitJson;
using BestHTTP;
 
namespace DRAVOVIA.NET
{
    public class AbNetController : NetController
    {
        NetManager.Del_RequestBack OnDownloadAbSceneFinishCallback;
        NetManager.Del_RequestProgressBack OnDownloadAbSceneProgressCallback;

       
        /// <summary>
        /// Clears both handlers after the base class releases its own, so later downloads report to
        /// no earlier listener.
        /// </summary>
        public override void ReleaseDelegate()
        {
            base.ReleaseDelegate();
            OnDownloadAbSceneFinishCallback = null;
            OnDownloadAbSceneProgressCallback = null;


        }
        #region AssetBundle

        /// <summary>
        /// plus true chains the handler onto any already registered; false replaces them all with
        /// this one.
        /// </summary>
        public void Reg_DownloadAbSceneFinish(NetManager.Del_RequestBack back, bool plus = true)
        {
            if (plus)
                OnDownloadAbSceneFinishCallback += back;
            else
                OnDownloadAbSceneFinishCallback = back;
        }
        public void UnReg_Reg_DownloadAbSceneFinish(NetManager.Del_RequestBack back = null)
        {
            if (back != null)
                OnDownloadAbSceneFinishCallback -= back;
            else
                OnDownloadAbSceneFinishCallback = null;
        }

        public void Reg_DownloadAbSceneProgress(NetManager.Del_RequestProgressBack back, bool plus = true)
        {
            if (plus)
                OnDownloadAbSceneProgressCallback += back;
            else
                OnDownloadAbSceneProgressCallback = back;
        }
        public void UnReg_DownloadAbSceneProgress(NetManager.Del_RequestProgressBack back = null)
        {
            if (back != null)
                OnDownloadAbSceneProgressCallback -= back;
            else
                OnDownloadAbSceneProgressCallback = null;
        }

        /// <summary>
        /// The handler fields are read when the download starts, or when the MD5 reply arrives, and
        /// delegates are immutable, so handlers added after that point are not called for this
        /// download.
        /// </summary>
        public void DownLoadAbScene(string url, int gameId)
        {
            string tPath = GM.DBM.FormerPath(gameId.ToString() + ".assetBundle");
            if (File.Exists(tPath))
            {
                GM.NM.UserNet.Reg_GetFileMD5((JsonData data) =>
                {
                    // Calls UnReg_GetFileMD5 first, ending this handler's registration before the
                    // reply is used.
                    GM.NM.UserNet.UnReg_GetFileMD5();
                    var newMD5 = data["md5"].ToString();
                    var oldMD5 = MoMoUtils.GetMD5HashFromFile(tPath);
                    // A matching hash skips the download; with no finish handler registered, the
                    // match is reported to no one.
                    if (newMD5.Equals(oldMD5))
                    {
                        Log.i("same md5!!");
                        if (OnDownloadAbSceneFinishCallback != null)
                        {
                            var info = new JsonData();
                            info["result"] = 1;
                            info["path"] = tPath;
                            OnDownloadAbSceneFinishCallback(info);
                        }
                    }
                    else
                    {
                        Log.i("wrong md5");
                        // A differing hash streams url into the same local path.
                        GM.NM.CallNetByStream(url , tPath, OnDownloadAbSceneFinishCallback, OnDownloadAbSceneProgressCallback, 20, 120);
                    }
                    
                }, false);
                // The MD5 is requested for FILE_HOST plus url, while the download itself passes
                // url alone.
                GM.NM.UserNet.GetFileMD5(NetManager.FILE_HOST + url);

            }
            else
            {
                GM.NM.CallNetByStream(url, tPath, OnDownloadAbSceneFinishCallback, OnDownloadAbSceneProgressCallback, 20, 120);

            }
                
        }
        #endregion
    }
}
