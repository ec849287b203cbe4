/*
 * Carries a dialog's title, its two button labels, and the callback receiving the chosen button.
 */
using UnityEngine;

public class DialogBoxData
{
    public string title_text;
    public string btnA_text;
    public string btnB_text;

    public delegate void DiologBoxChoose(int answer);
    public DiologBoxChoose _DiologBoxChoose;
}
