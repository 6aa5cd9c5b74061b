/*
 * Watches the device's internet reachability each frame and raises OnSwitchStateEvent when it
 * changes. Update polls Application.internetReachability; only on a change,
 * SwitchStateNotifyProcess maps the old state to a transition and then stores the new one. Leaving
 * NotReachable reports ToConnect. From a carrier or LAN state, dropping to NotReachable reports
 * ToDisconnect, while a switch between carrier and LAN also reports ToConnect.
 */
using UnityEngine;
using System;


public class DeviceNetworkReachability : SingletonMonoBehaviour<DeviceNetworkReachability>
{
    public enum StateTransition
    {
        ToConnect,      //オフライン ⇒ オンライン
        ToDisconnect    //オンライン ⇒ オフライン
    }

    const float ON_CONNECT_WAITTIME = 1;


    public NetworkReachability CurrentNetworkState { get; private set; }
    public event Action<StateTransition> OnSwitchStateEvent;


    /// <summary>
    /// Because the state is seeded here, a device that is already offline or online at startup
    /// raises no event on the first Update.
    /// </summary>
    void Awake()
    {
        //強制的に1フレーム目に更新を入れます
        this.CurrentNetworkState = UnityEngine.Application.internetReachability;
    }

    void Update()
    {
        var newState = this.GetNetworkState();

        if (this.CurrentNetworkState == newState)
        {
            return;
        }
        this.SwitchStateNotifyProcess(newState);
    }


    NetworkReachability GetNetworkState()
    {
        return UnityEngine.Application.internetReachability;
    }

    void FireSwitchStateEvent(StateTransition i_transition)
    {
        if (this.OnSwitchStateEvent == null)
        {
            return;
        }

        this.OnSwitchStateEvent(i_transition);
    }


    void SwitchStateNotifyProcess(NetworkReachability i_newState)
    {
        //ネットワーク切断と接続チェック
        switch (this.CurrentNetworkState)  //現在のネットワーク状態を切り替えの起点にします
        {
            case NetworkReachability.NotReachable:      this.FireSwitchStateEvent(StateTransition.ToConnect); break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
            case NetworkReachability.ReachableViaLocalAreaNetwork:  if (i_newState == NetworkReachability.NotReachable) { this.FireSwitchStateEvent(StateTransition.ToDisconnect); } else { this.FireSwitchStateEvent(StateTransition.ToConnect); } break;
        }

        //stateの更新
        this.CurrentNetworkState = i_newState;
    }

}
