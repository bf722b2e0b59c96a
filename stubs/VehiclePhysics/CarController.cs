// Stands in for the vehicle physics package's CarController: each physics step reads GetInput and
// moves the car along its forward axis; throttle drives it, brakes and air drag slow it.
using UnityEngine;

public abstract class CarController : MonoBehaviour
{
    public Drivetrain drivetrain;
    public Wheel[] allWheels = new Wheel[0];
    public float throttle;
    public float brakeDeceleration = 8f;
    public float drag = 0.01f;

    protected abstract void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear);

    protected virtual void Start()
    {
        if (drivetrain == null)
        {
            drivetrain = GetComponent<Drivetrain>();
        }
        drivetrain.totalMass = rigidbody.mass;
        Axles ax = GetComponent<Axles>();
        if (ax != null && allWheels.Length == 0)
        {
            allWheels = ax.allWheels;
        }
    }

    protected virtual void Update()
    {
    }

    protected virtual void FixedUpdate()
    {
        float brake, steer, handbrake, clutch;
        bool startEngine;
        int targetGear;
        GetInput(out throttle, out brake, out steer, out handbrake, out clutch, out startEngine, out targetGear);
        float dt = Time.deltaTime;
        drivetrain.Shift(targetGear, dt);
        Vector3 fwd = transform.forward;
        float speed = Vector3.Dot(rigidbody.velocity, fwd);
        speed += (drivetrain.Force(throttle) / drivetrain.totalMass - drag * speed * Mathf.Abs(speed)) * dt;
        speed = Mathf.MoveTowards(speed, 0f, Mathf.Max(brake, handbrake) * brakeDeceleration * dt);
        rigidbody.velocity = fwd * speed;
        transform.position += rigidbody.velocity * dt;
        drivetrain.velo = Mathf.Abs(speed);
        drivetrain.Run(throttle, dt);
    }
}
