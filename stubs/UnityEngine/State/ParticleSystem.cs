// Stand-in for UnityEngine's ParticleSystem and the modules the game uses (engine not rebuilt): state only, nothing drawn
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        MinMaxCurve startSpeedValue = new MinMaxCurve(5f);
        MinMaxCurve startLifetimeValue = new MinMaxCurve(5f);
        bool emissionEnabled = true;
        MinMaxCurve rateOverTimeValue = new MinMaxCurve(10f);
        Vector3 shapeScale = Vector3.one;
        MinMaxCurve forceX, forceY;

        /// <summary>
        /// Does nothing here, while Unity starts emitting particles.
        /// </summary>
        public void Play(bool withChildren = true) { }

        /// <summary>
        /// Unity advances the system by t seconds; this stub does nothing, so no particles ever
        /// exist.
        /// </summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
        }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public ForceOverLifetimeModule forceOverLifetime { get { return new ForceOverLifetimeModule(this); } }

        /// <summary>
        /// Only a constant is kept here; Unity's curve and random-range modes are absent.
        /// </summary>
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        // Each module is a view onto its system: what is set on it is set on the system.
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve startSpeed { get { return ps.startSpeedValue; } set { ps.startSpeedValue = value; } }
            public MinMaxCurve startLifetime { get { return ps.startLifetimeValue; } set { ps.startLifetimeValue = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.emissionEnabled; } set { ps.emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return ps.rateOverTimeValue; } set { ps.rateOverTimeValue = value; } }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public Vector3 scale { get { return ps.shapeScale; } set { ps.shapeScale = value; } }
        }

        public struct ForceOverLifetimeModule
        {
            readonly ParticleSystem ps;
            internal ForceOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve x { get { return ps.forceX; } set { ps.forceX = value; } }
            public MinMaxCurve y { get { return ps.forceY; } set { ps.forceY = value; } }
        }
    }
}
