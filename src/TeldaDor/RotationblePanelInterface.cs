/*
 * Panels driven by rotation show, hide and refresh through this contract.
 */
namespace TeldaDor {
	/// <summary>
	/// 回転で操作するパネルを表す処理
	/// </summary>
	public interface RotationblePanelInterface {
		void ShowUp();

		void Hide();

		void Refresh();
	}
}
