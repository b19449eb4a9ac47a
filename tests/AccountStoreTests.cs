/*
 * Sets a password through UserPWD, then checks that PlayerPrefs under PlayerPwd lacks the plain
 * text while UserPWD still returns it.
 */
using TeldaDor;
using UnityEngine;
using Xunit;

public class AccountStoreTests
{
    [Fact]
    public void PasswordIsKeptEncryptedAndReadsBack()
    {
        Stage.Open();

        GM.DBM.UserPWD = "secret-pass";
        PlayerPrefs.Save();

        Assert.DoesNotContain("secret-pass", PlayerPrefs.GetString("PlayerPwd"));
        Assert.Equal("secret-pass", GM.DBM.UserPWD);
    }
}
