/*
 * A structure that adds its fixed income to the planet's money on every tick, after the base
 * repair and timekeeping step, and shows that income in its summary.
 */
using UnityEngine;

public class EconomicCenter : Structure
{
    public float income;

    public override string StatSummary
    {
        get
        {
            string str = base.StatSummary;
            str += "\n+ $" + income + "B per tick";
            return str;
        }
    }

    public override void Tick()
    {
        base.Tick();

        Planet.Instance.Money += income;
    }
}
