/*
 * Wraps the guest requests: guest login by credentials or by QR code, fetching the guest list, and
 * setting or deleting a guest. Each request builds its URL table with MakeURLData and passes
 * CallNet the handler delegate registered through the matching Reg_ method. The delegate is read
 * at call time, so handlers must be registered before the request is made. GuestLogin and LoginQR
 * both report to OnGuestLoginCallback.
 */
using System.Collections;
using LitJson;
using TeldaDor;

namespace DRAVOVIA.NET
{
	public class GuestNetController : NetController
	{
		private NetManager.Del_RequestBack OnGetGuestListCallback;

		private NetManager.Del_RequestBack OnGuestLoginCallback;

		private NetManager.Del_RequestBack OnSetGuestCallback;

		private NetManager.Del_RequestBack OnDeleteGuestCallback;

		/// <summary>
		/// The requests below pass matching literal paths rather than these constants.
		/// </summary>
		private const string LOGIN = "guest/login";

		private const string LOGIN_QR = "qrcode/login";

		private const string LIST = "guest/list";

		private const string FAMILY2GUEST = "guest/family";

		private const string ADD = "guest/set";

		private const string REMOVE = "guest/delete";

		public GuestNetController() : base()
		{
		}

		public override void ReleaseDelegate()
		{
			base.ReleaseDelegate();
			this.OnGetGuestListCallback = null;
			this.OnGuestLoginCallback = null;
			this.OnSetGuestCallback = null;
			this.OnDeleteGuestCallback = null;
		}

		/// <summary>
		/// With plus true, back is added to the existing handlers; with plus false, it replaces
		/// them all. The same holds for every Reg_ method here, and each UnReg_ clears all handlers
		/// when given null.
		/// </summary>
		public void Reg_GuestLogin(NetManager.Del_RequestBack back, bool plus = true)
		{
			if (plus)
			{
				this.OnGuestLoginCallback += back;
			}
			else
			{
				this.OnGuestLoginCallback = back;
			}
		}

		public void UnReg_GuestLogin(NetManager.Del_RequestBack back = null)
		{
			if (back != null)
			{
				this.OnGuestLoginCallback -= back;
			}
			else
			{
				this.OnGuestLoginCallback = null;
			}
		}

		/// <summary>
		/// Every argument is sent as given, including the guest password; nothing is taken from DBM
		/// here.
		/// </summary>
		public void GuestLogin(string no, string id, string guestId, string guestPwd)
		{
			Hashtable data = base.MakeURLData(new object[]
			{
				"userNo",
				no,
				"dranetecId",
				id,
				"guestDranetecId",
				guestId,
				"guestPassword",
				guestPwd
			});

			TeldaDor.GM.NM.CallNet("guest/login", data, this.OnGuestLoginCallback, true, 0f, null, null, null);
		}

		/// <summary>
		/// Only the QR code and the current DBM.UserNo are sent. The response reaches the same
		/// handlers as GuestLogin, so the delegate that fires does not tell the two calls apart.
		/// </summary>
		public void LoginQR(string qrCode)
		{
			Hashtable data = base.MakeURLData(new object[]
			{
				"userNo",
				TeldaDor.GM.DBM.UserNo,
				"qrcode",
				qrCode
			});

			TeldaDor.GM.NM.CallNet("qrcode/login", data, this.OnGuestLoginCallback, true, 0f, null, null, null);
		}

		public void Reg_GetGuestList(NetManager.Del_RequestBack back, bool plus = true)
		{
			if (plus)
			{
				this.OnGetGuestListCallback += back;
			}
			else
			{
				this.OnGetGuestListCallback = back;
			}
		}

		public void UnReg_GetGuestList(NetManager.Del_RequestBack back = null)
		{
			if (back != null)
			{
				this.OnGetGuestListCallback -= back;
			}
			else
			{
				this.OnGetGuestListCallback = null;
			}
		}

		public void GetGuestList(bool loading = false)
		{
			Hashtable data = base.MakeURLData(new object[]
			{
				"userNo",
				TeldaDor.GM.DBM.UserNo.ToString(),
				"dranetecId",
				TeldaDor.GM.DBM.DranetecId
			});

			// SavePlayerGuest is passed as a second callback alongside the registered handlers,
			// and loading is forwarded as CallNet's fourth argument.
			TeldaDor.GM.NM.CallNet("guest/list", data, this.OnGetGuestListCallback, loading, 0f, null, new NetManager.Del_RequestBack(this.SavePlayerGuest), null);
		}

		public void F2GUEST()
		{
			Hashtable data = base.MakeURLData(new object[]
			{
				"userNo",
				TeldaDor.GM.DBM.UserNo.ToString(),
				"dranetecId",
				TeldaDor.GM.DBM.DranetecId
			});
		}

		private void SavePlayerGuest(JsonData data)
		{
		}

		public void Reg_SetGuest(NetManager.Del_RequestBack back, bool plus = true)
		{
			if (plus)
			{
				this.OnSetGuestCallback += back;
			}
			else
			{
				this.OnSetGuestCallback = back;
			}
		}

		public void UnReg_SetGuest(NetManager.Del_RequestBack back = null)
		{
			if (back != null)
			{
				this.OnSetGuestCallback -= back;
			}
			else
			{
				this.OnSetGuestCallback = null;
			}
		}

		/// <summary>
		/// replaceGuestId is always sent as 0.
		/// </summary>
		public void SetGuest(int no, int guestId)
		{
			Hashtable data = base.MakeURLData(new object[]
			{
				"userNo",
				no,
				"guestId",
				guestId,
				"replaceGuestId",
				0
			});

			TeldaDor.GM.NM.CallNet("guest/set", data, this.OnSetGuestCallback, true, 0f, null, null, null);
		}

		public void Reg_DeletGuest(NetManager.Del_RequestBack back, bool plus = true)
		{
			if (plus)
			{
				this.OnDeleteGuestCallback += back;
			}
			else
			{
				this.OnDeleteGuestCallback = back;
			}
		}

		public void UnReg_DeletGuest(NetManager.Del_RequestBack back = null)
		{
			if (back != null)
			{
				this.OnDeleteGuestCallback -= back;
			}
			else
			{
				this.OnDeleteGuestCallback = null;
			}
		}

		public void DeletGuest(int no, int guestId)
		{
			Hashtable data = base.MakeURLData(new object[]
			{
				"userNo",
				no,
				"guestId",
				guestId
			});

			TeldaDor.GM.NM.CallNet("guest/delete", data, this.OnDeleteGuestCallback, true, 0f, null, null, null);
		}
	}
}
