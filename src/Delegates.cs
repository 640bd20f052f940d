using UnityEngine;

public delegate void AimHandler(Vector3 direction);
public delegate void ShotHandler(float impulse);
public delegate void ExplosionHandler(Collider[] affected);
public delegate void ProgressHandler(float allies, float enemies);
public delegate void CannonShot();
