/*
 * Contract for types that set a UISprite's triple, double, single and background look.
 */
using UnityEngine;

public interface StandardCricketPlayerState {
    void SetTripleSprite(UISprite sprite);
    void SetDoubleSprite(UISprite sprite);
    void SetSingleSprite(UISprite sprite);
    void SetBackGround(UISprite sprite);
}
