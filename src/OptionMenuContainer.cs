/*
 * Singleton option menu that shows a Fence and the OptionMenuWindow together, and closes the
 * window after each menu choice. Every click handler plays the menu sound, opens its dialog or
 * action through UIManager or another singleton, and then calls Hide. Hide also sends an LED
 * option tap and plays the option-button sound. Most handlers send their own LED tap as well, so a
 * choice usually taps twice. The Fence is hidden at initialization and by HideWindowEventFinished,
 * not by Hide itself.
 */
using UnityEngine;

public class OptionMenuContainer : MonoSingleton<OptionMenuContainer> {

    public OptionMenuContainer() {}

    void HideWindowEventFinished() {
        this.GetComponentInChildren<Fence>().Hide();
    }

    public override void OnInitialize() {
        this.GetComponentInChildren<Fence>().Hide();
    }
     
    public void Show() {
        this.GetComponentInChildren<Fence>().Show();
        this.GetComponentInChildren<OptionMenuWindow>().Show();
    }
     
    public void Hide() {
        TeldaDor.GM.LEDController.OptionTap();
        TeldaDor.GM.Sound.PlaySE(SE.Channel.OPTION_BUTTON, true);

        this.GetComponentInChildren<OptionMenuWindow>().Hide();
    }

    public void OnRoundReverseClicked() {
        TeldaDor.GM.LEDController.OptionTap();
        TeldaDor.GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true);

        MonoSingleton<UIManager>.instance.ShowRoundReverseDialog();
        Hide();
    }
     
    public void OnResetGameClicked() {
        TeldaDor.GM.LEDController.OptionTap();
        TeldaDor.GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true);

        MonoSingleton<UIManager>.instance.ShowResetGameDialog();
        Hide();
    }

    public void OnPlayerChangeClicked() {
        TeldaDor.GM.LEDController.OptionTap();
        TeldaDor.GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true);

        MonoSingleton<DartsManager>.instance.ChangePlayer();
        Hide();
    }
    
    public void OnBackToGameSelectClicked() {
        TeldaDor.GM.LEDController.OptionTap();
        TeldaDor.GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true);
        
        MonoSingleton<UIManager>.instance.ShowBackToGameSelectDialog();
        Hide();
    }
     
    /// <summary>
    /// Unlike most handlers, this one and the two below send no LED tap of their own, so only
    /// Hide's tap occurs.
    /// </summary>
    public void OnBackToTopClicked() {
        TeldaDor.GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true);

        MonoSingleton<UIManager>.instance.ShowBackToTopDialog();
        Hide();
    }
     
    public void OnBackToMyPageClicked() {
        TeldaDor.GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true);
		
		MonoSingleton<BackToMyPageDialog>.instance.ShowOutBack();
        Hide();
    }

	public void OnBackToHelpClicked() {
		TeldaDor.GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true);
		
		MonoSingleton<BackToHelpDialog>.instance.ShowOutBack();
		Hide();
	}
     
    public void OnHowToPlayClicked() {
        TeldaDor.GM.LEDController.OptionTap();
        TeldaDor.GM.Sound.PlaySE(SE.Channel.OPTION_MENU_BUTTON, true);
               
        MonoSingleton<UIManager>.instance.ShowHowToPlayDialog();
        Hide();
    }
     
}
