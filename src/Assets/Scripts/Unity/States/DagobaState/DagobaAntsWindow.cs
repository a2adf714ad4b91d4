/*
 * Holds the text label and three bank items, and forwards the OK click to PDagobaAntsState.
 */
using UnityEngine;

public class DagobaAntsWindow : MonoBehaviour {
    public UILabel text;

    public BankItem ants2;
    public BankItem ants5;
    public BankItem pack;

    public void onOkClick() {
        States.State<PDagobaAntsState>().onOkClick();
    }
}
