/*
 * Shows the result screen of an animal medley game and uploads each player's result. Start closes
 * the game in the database manager, plays the finish sound and registers
 * OnMedleyGameResultUploadCallback. It then picks a game type number from the "medley_index1"
 * setting and, for every player except the one whose id equals the configured "animal_id", sets
 * the win/lose sprite and uploads a medley result. A successful upload callback cancels further
 * uploads. OnDisable unregisters the callback and cancels uploads.
 */
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Game;
using DRAVOVIA.NET;

public class AnimalButtleResultUIManager : UIManager
{
	public UISprite resultSprite;
	public UILocalize localize;
	public AnimalNextDialog nextDialog;
	public ErrorDialog errorDialog;

	public override void OnInitialize()
	{
		base.OnInitialize();
		SetGameNameLabel(); 
	}

	void Start()
	{
		GM.DBM.FinishGame(); 
		GM.Sound.PlaySE(SE.Channel.GAME_FINISH,true);


		GM.NM.GameNet.Reg_UploadMedleyResult(OnMedleyGameResultUploadCallback,true);


		// 304 is the default: "medley_type_01_501" keeps it, "medley_type_01_701" gives 305, and
		// any other or null setting also keeps 304.
		int gameTypePixiu = 304;
		switch(GM.GJ.GetConfigur<string>("medley_index1",null))
		{
		case "medley_type_01_501":
			gameTypePixiu = 304;
			break;
		case "medley_type_01_701":
			gameTypePixiu = 305;
			break;
		}

		// The ids are stored in swapped order, so indexing with i-1 below gives player 1 the id of
		// player 2 and player 2 the id of player 1. The loop therefore relies on at most two
		// players.
		string[] tempDranetecId = new string[2];
		tempDranetecId[0] = GM.GJ.GetPlayer(2).PlayerEntiy.dranetecId;
		tempDranetecId[1] = GM.GJ.GetPlayer(1).PlayerEntiy.dranetecId;


		// The configured id is compared as a string, so a player whose id reads, for example, "7"
		// when animal_id is 7 is skipped entirely and gets neither a sprite nor an upload.
		int PixiuDranetecId = GM.GJ.GetConfigur<int>("animal_id",null);
		for(int i =1;i<= GM.GJ.PlayerCount;i++)
		{
			if(GM.GJ.GetPlayer(i).PlayerEntiy.dranetecId == PixiuDranetecId.ToString())
			{
				continue;
			}
			// One shared sprite is overwritten for each player who is not skipped, so the last
			// such player's rank decides win or lose.
			SetResultSprite(GM.GJ.GetPlayer(i).Rank);

			// A player with an empty id still sets the sprite but uploads nothing.
			if(GM.GJ.GetPlayer(i).PlayerEntiy.dranetecId == string.Empty)
			continue;

			GM.NM.GameNet.UploadMedleyResult(
				GM.GJ.GetPlayer(i).PlayerEntiy.dranetecId,
				gameTypePixiu,
				tempDranetecId[i-1],
				"0"
				,0	
			);
		}
	}

	void OnMedleyGameResultUploadCallback(bool success)
	{
		if(success)
		{
			Log.w("data callback Medley successfull");
			GM.NM.GameNet.CancelUpload();  
		}else{
			Log.w("data callback medley failed");
		}

	}
	void OnDisable()
	{
		GM.NM.GameNet.UnReg_UploadMedleyResult(OnMedleyGameResultUploadCallback);
		GM.NM.GameNet.CancelUpload();
	}
	void OnGameResultUpload_CallBack(bool success)
	{
		if(success)
		{
			Log.w("data callback successfull");
			GM.NM.GameNet.CancelUpload();
		}else{
			Log.w("data callback  failed");
			// Shows the error dialog only on failure; success just cancels any pending upload.
			errorDialog.Show("MNetWrokError");
		}
	}

	void OnNetState_CallBack(NetManager.State state)
	{
		// Each state maps to its own dialog key; any other state does nothing.
		switch(state)
		{
		case NetManager.State.OFFLINE:
			Log.w("OFFLINE");
			errorDialog.Show("MNetWorkOffline");
			break;
		case NetManager.State.TIMEOUT:
			Log.w("TIMEOUT");
			errorDialog.Show("MNextWorkTimeOut");
			break;
		case NetManager.State.ERROR:
			Log.w("ERROR");
			errorDialog.Show("MNetWrokError");
			break;
		}
	}

	void SetGameNameLabel()
	{
		localize.key = "Animal Medley";
	}

	void SetResultSprite(int orderNumber)
	{
		// Rank 1 shows "you_win" and every other rank shows "you_lose". MakePixelPerfect then
		// resizes the sprite to the new image.
		if(orderNumber == 1)
		{
			resultSprite.spriteName = "you_win";
		}else{
			resultSprite.spriteName = "you_lose";
		}
		resultSprite.MakePixelPerfect();
	}

	public void OnNextButtonClicked()
	{
		nextDialog.Show();
	}
}
