/*
 * Runs the level's end point: the latest enabled instance is published in a static field, and the
 * closed child stays shown until IntoEndPoint notifies GameLogicManager, swaps to the active child
 * and disables the collider, so entry happens once per enable.
 */
using UnityEngine;

public class EndPointServer : MonoBehaviour {
    public static EndPointServer instance = null;
    private Transform intoEndClose;
    private Transform intoEndActive;
    private Collider2D col;

    private void Awake()
    {
        instance = this;
        intoEndClose = transform.FindChild("intoEndClose");
        intoEndActive = transform.FindChild("intoEndActive");
        intoEndClose.gameObject.SetActive(true);
        intoEndActive.gameObject.SetActive(false);
        col = this.GetComponent<Collider2D>();
        col.enabled = true;
    }

    /// <summary>
    /// Re-enabling restores the closed look and the collider, so a reused end point can be entered
    /// again.
    /// </summary>
    private void OnEnable()
    {
        instance = this;
        col.enabled = true;
        intoEndClose.gameObject.SetActive(true);
        intoEndActive.gameObject.SetActive(false);
    }
    //进入终点
    public void IntoEndPoint()
    {
        GameLogicManager.instance.IntoEndPoint();
        intoEndClose.gameObject.SetActive(false);
        intoEndActive.gameObject.SetActive(true);
        col.enabled = false;
        AudioManager.Instance.PlaySFX("getDiamond");
    }
}
