/*
 * When award movies are enabled, spawns a named prefab from Resources under Prefabs/Movie, either
 * at once or after 0.5 s; HideMovie destroys only the instance last stored.
 */
using UnityEngine;
using System.Collections;

public class MoviePlayerUtil : MonoSingleton<MoviePlayerUtil>
{
    private GameObject movieObject;

    public void ShowMovie(string name)
    {
        if (PrefsUtil.AwardMovieEnable)
        {
            movieObject = Instantiate(Resources.Load("Prefabs/Movie/" + name)) as GameObject;
        }
    }

    public void HideMovie()
    {
        Destroy(movieObject);
    }

    public IEnumerator ShowMovieCoroutine(string name)
    {
        if (PrefsUtil.AwardMovieEnable)
        {
            yield return new WaitForSeconds(0.5f);

            movieObject = Instantiate(Resources.Load("Prefabs/Movie/" + name)) as GameObject;
        }
    }
}
