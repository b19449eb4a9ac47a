/*
 * Base for singleton dialogs that start hidden with a Fence prefab child anchored to them. They
 * pop in by scaling up from zero over 0.3 seconds, and scale back to zero before either hiding or
 * destroying themselves.
 */
using UnityEngine;

public abstract class Dialog<T> : MonoSingleton<T> where T : Dialog<T> {

    protected Dialog() {}

    public override void OnInitialize() {

        GameObject prefab = Resources.Load<GameObject>("Prefabs/GUI/Fence");
        prefab.GetComponent<UIWidget>().SetAnchor(this.gameObject, 0, 0, 0, 0);
        NGUITools.AddChild(this.gameObject, prefab);

        this.gameObject.SetActive(false);
    }
     
    public void ShowOutBack() {
        this.gameObject.SetActive(true);
        iTween.ScaleFrom(this.gameObject, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }
     
    public void DismissInBack() {
        this.GetComponentInChildren<Fence>().Hide();
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.3f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "DismissFinished"));
    }
     
    private void DismissFinished() {
        // ShowOutBack scales from zero up to the current scale, so without this reset to one that
        // scale would stay zero. The Fence is shown again for the next opening.
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        this.GetComponentInChildren<Fence>().Show();
        this.gameObject.SetActive(false);
    }
     
    public void DestroyInBack() {
        this.GetComponentInChildren<Fence>().Hide();
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.3f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "DestroyDialog"));
    }
     
    private void DestroyDialog() {
        Destroy(this.gameObject);
    }
     
}
