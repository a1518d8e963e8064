/*
 * NUnit tests of ScenePlacement.ResetPlacement: each test places objects at known transforms,
 * records them into groups, scrambles them, loads the groups into a fresh ScenePlacement's private
 * fields by reflection and resets. Expected poses come from calling Placed again with the same
 * argument, so a pass means the recorded values were written back. The tests cover every group
 * being restored, a rigidbody rebuilt with its settings, null entries skipped, and the generated
 * group applied last.
 */
using System;
using System.Reflection;
using NUnit.Framework;
using UnityEngine;

namespace PeldaTo.Tests
{
    public class PlacementTests
    {
        /// <summary>
        /// For x=2 this gives position (2,1,2), scale (2,2,2) and the default identity rotation, so
        /// two calls with the same x yield equal poses.
        /// </summary>
        private static GameObject Placed(float x)
        {
            var obj = new GameObject("obj");
            obj.transform.localPosition = new Vector3(x, 1, 2);
            obj.transform.localScale = new Vector3(x, x, x);
            return obj;
        }

        /// <summary>
        /// Boxing the three values as a tuple lets arrays of poses compare element by element by
        /// value.
        /// </summary>
        private static object Pose(GameObject obj) =>
            (obj.transform.localPosition, obj.transform.localRotation, obj.transform.localScale);

        // Records the objects' local transforms as the scene saved them, then moves them as play would.
        private static Placement.PlacementGroup Record(params GameObject[] objs)
        {
            var group = new Placement.PlacementGroup
            {
                instances = objs,
                positions = Array.ConvertAll(objs, o => o.transform.localPosition),
                rotations = Array.ConvertAll(objs, o => o.transform.localRotation),
                scales = Array.ConvertAll(objs, o => o.transform.localScale),
            };
            // Scrambling after recording means a test passes only if the reset actually writes the
            // recorded values back.
            foreach (var obj in objs)
            {
                obj.transform.localPosition = new Vector3(-9, -9, -9);
                obj.transform.localRotation = new Quaternion(1, 0, 0, 0);
                obj.transform.localScale = new Vector3(7, 7, 7);
            }
            return group;
        }

        // Fills the hidden fields as Unity's scene loader would, then resets.
        private static void Reset(Placement.PlacementGroup[] groups, Placement.PlacementGroup generated)
        {
            // Each call builds its own ScenePlacement, so tests share no placement state.
            var placement = new GameObject("placement").AddComponent<ScenePlacement>();
            const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
            // The fields are looked up on Placement, not on the component's runtime type.
            typeof(Placement).GetField("m_placementGroups", hidden).SetValue(placement, groups);
            typeof(Placement).GetField("m_generatedPlacementGroup", hidden).SetValue(placement, generated);
            placement.ResetPlacement();
        }

        private static object Settings(Rigidbody rb) => (rb.drag, rb.angularDrag, rb.mass, rb.freezeRotation,
            rb.constraints, rb.collisionDetectionMode, rb.centerOfMass, rb.interpolation, rb.maxAngularVelocity,
            rb.isKinematic, rb.useGravity);

        [Test]
        public void ResetPutsEveryGroupBackAtItsRecordedPose()
        {
            var (a, b, c) = (Placed(1), Placed(2), Placed(3));
            Reset(new[] { Record(a), Record(b) }, Record(c));
            Assert.That(new[] { Pose(a), Pose(b), Pose(c) }, Is.EqualTo(new[] { Pose(Placed(1)), Pose(Placed(2)), Pose(Placed(3)) }));
        }

        [Test]
        public void ResetRebuildsTheBodyWithItsSettingsAsleep()
        {
            var (withBody, without) = (Placed(1), Placed(2));
            var old = withBody.AddComponent<Rigidbody>();
            (old.drag, old.angularDrag, old.mass, old.freezeRotation, old.maxAngularVelocity) = (0.5f, 0.25f, 5, true, 20);
            old.constraints = RigidbodyConstraints.FreezeRotation;
            old.collisionDetectionMode = CollisionDetectionMode.Continuous;
            old.centerOfMass = new Vector3(0, -1, 0);
            old.interpolation = RigidbodyInterpolation.Interpolate;
            (old.isKinematic, old.useGravity) = (true, false);
            // Captured before Reset so the new body can be compared against the old settings.
            var settings = Settings(old);

            Reset(new[] { Record(withBody, without) }, null);

            var rb = withBody.GetComponent<Rigidbody>();
            // The component must be a new one, yet carry every setting over and start asleep; the
            // object that had no body must still have none.
            Assert.That(rb, Is.Not.SameAs(old));
            Assert.That(Settings(rb), Is.EqualTo(settings));
            Assert.That(rb.IsSleeping(), Is.True);
            Assert.That(without.GetComponent<Rigidbody>(), Is.Null);
        }

        [Test]
        public void ResetPassesOverANullGroupAndANullInstance()
        {
            var (a, b) = (Placed(1), Placed(2));
            // a is recorded twice; nulling slot 1 leaves slot 0 to restore a, and the null first
            // group must be passed over without failing the reset.
            var group = Record(a, a, b);
            group.instances[1] = null;
            Reset(new[] { null, group }, null);
            Assert.That(new[] { Pose(a), Pose(b) }, Is.EqualTo(new[] { Pose(Placed(1)), Pose(Placed(2)) }));
        }

        [Test]
        public void GeneratedGroupIsResetAfterTheListedGroups()
        {
            var shared = Placed(1);
            var listed = Record(shared);
            // Listed holds (1,1,2); shared then moves to (4,5,6), the generated group records
            // that, and Record scrambles it to (-9,-9,-9). Only if the generated group is applied
            // after the listed one does (4,5,6) remain.
            shared.transform.localPosition = new Vector3(4, 5, 6);
            Reset(new[] { listed }, Record(shared));
            Assert.That(shared.transform.localPosition, Is.EqualTo(new Vector3(4, 5, 6)));
        }
    }
}
