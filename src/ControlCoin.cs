using UnityEngine;

/// <summary>
/// The one coin on the train. It is taken when the scenery brings it to the fighter; if that takes
/// longer than lifeTime it is gone and the coin combo breaks.
/// </summary>
public class ControlCoin : MonoBehaviour
{
    public int intCoin;
    public bool superCoin;
    public GameObject ParticleSuperCoin;
    public float lifeTime = 8f;
    public float takeDistance = 1f;
    float timeSpawn;

    // Public because GameControl re-arms the reused coin by hand.
    public void Start()
    {
        timeSpawn = Time.time;
    }

    void Update()
    {
        GameControl gc = GameControl.gamecontrol;
        if (gc.CurrentPlayer.isDie)
        {
            return;
        }
        if (Mathf.Abs(transform.position.x - gc.CurrentPlayer.transform.position.x) <= takeDistance)
        {
            CoinManager.coinmanger.AddCoinForPrice(intCoin * gc.xCoin);
            MissionManager.missionmanager.CollectCoin(superCoin);
            gc.TakeCoin();
        }
        else if (Time.time - timeSpawn > lifeTime)
        {
            gc.comboCoin = 0;
            gc.TxtComboCoin.gameObject.SetActive(false);
            // A missed coin breaks the run of mission 15.
            MissionManager.missionmanager.CollectPoint(0, true, false);
            gameObject.SetActive(false);
            gc.ShowCoin();
        }
    }
}
