/*
 * Holds one user's profile strings; reset() empties them, except for sex_id "1", rank_type "9" and
 * a default comment.
 */
using UnityEngine;

public struct User_Info
{
    public string user_id;
    public string name;
    public string email;
    public string password;
    public string birthday;
    public string resource;
    //性別
    public string sex_id;
    //段位
    public string rank_type;
    public string comment;
    public string img;


    public void reset()
    {

        user_id = string.Empty;
        name = string.Empty;
        email = string.Empty;
        password = string.Empty;
        birthday = string.Empty;
        resource = string.Empty;
        img = string.Empty;
        sex_id = "1";
        rank_type = "9";
        comment = "darts!darts!";
    }

}
