/*
 * Contract for a Bluetooth Low Energy link: startup, scanning by mode, connecting, service
 * handling, byte writes and adapter checks.
 */
using UnityEngine;

public interface IBleCore
{
    void StartUp();

    //モードにより呼び分ける
    void StartSearch(int mode );

    void StopSearch();

    //接続し直す
    void Reconnect();

    //端末に接続する
    void Connect();

    //端末との接続を切る
    void Disconnect();

    //端末内のサービスを呼び出す
    void DiscoverServices();

    //サービスを受け取れるようにする
    void OpenServices();

    //サービスも停止
    void CloseServices();

    //データを送信
    void WriteCharacteristic(byte[] data);

    bool CheckBletoothState();

    bool CheckBleSupport();

    void OpenBluetooth();
}
