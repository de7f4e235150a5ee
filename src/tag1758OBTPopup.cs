using UnityEngine;

[System.Serializable]
public class tag1758OBTPopup
{
    public GameObject _Group;

    public void OnOpen(string textID, bool isStart)
    {
    }

    public void Clk_OK()
    {
    }
}
