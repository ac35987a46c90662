/*
 * Contract for an object that ends with a rank, reports collisions and state, and exposes its
 * transform.
 */
using UnityEngine;

public interface HumanComponent
{
    void GameOver(int rank);
    bool IsHumanCollide();
    void BlowUp(Vector3 pos);
    int GetBackpackLength();
    int GetColorID();
    bool GetIsOver();
    void SetIsOver(bool isover);
    bool GetIsBanana();
    Transform GetMyTransform();
}
