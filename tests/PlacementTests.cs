using System;
using System.Reflection;
using NUnit.Framework;
using PeldaTo;
using UnityEngine;

namespace PeldaTo.Tests
{
    public class PlacementTests
    {
        private static GameObject Placed(string name, float x)
        {
            var obj = new GameObject(name);
            obj.transform.localPosition = new Vector3(x, 1, 2);
            obj.transform.localRotation = new Quaternion(0, 1, 0, 0);
            obj.transform.localScale = new Vector3(x, x, x);
            return obj;
        }

        // Records the objects' present local transforms, as the scene saved them.
        private static Placement.PlacementGroup Record(params GameObject[] objs) => new Placement.PlacementGroup
        {
            instances = objs,
            positions = Array.ConvertAll(objs, o => o.transform.localPosition),
            rotations = Array.ConvertAll(objs, o => o.transform.localRotation),
            scales = Array.ConvertAll(objs, o => o.transform.localScale),
        };

        private static void Move(params GameObject[] objs)
        {
            foreach (var obj in objs)
            {
                obj.transform.localPosition = new Vector3(-9, -9, -9);
                obj.transform.localRotation = new Quaternion(1, 0, 0, 0);
                obj.transform.localScale = new Vector3(7, 7, 7);
            }
        }

        // Fills the hidden fields as Unity's scene loader would, then resets.
        private static void Reset(Placement.PlacementGroup[] groups, Placement.PlacementGroup generated)
        {
            var placement = new GameObject("placement").AddComponent<ScenePlacement>();
            const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(Placement).GetField("m_placementGroups", hidden).SetValue(placement, groups);
            typeof(Placement).GetField("m_generatedPlacementGroup", hidden).SetValue(placement, generated);
            placement.ResetPlacement();
        }

        private static void AssertPose(GameObject obj, GameObject recorded)
        {
            Assert.That(obj.transform.localPosition, Is.EqualTo(recorded.transform.localPosition));
            Assert.That(obj.transform.localRotation, Is.EqualTo(recorded.transform.localRotation));
            Assert.That(obj.transform.localScale, Is.EqualTo(recorded.transform.localScale));
        }

        [Test]
        public void ResetPutsEveryGroupBackAtItsRecordedPose()
        {
            var (a, b, c) = (Placed("a", 1), Placed("b", 2), Placed("c", 3));
            var groups = new[] { Record(a), Record(b) };
            var generated = Record(c);
            Move(a, b, c);

            Reset(groups, generated);

            AssertPose(a, Placed("a", 1));
            AssertPose(b, Placed("b", 2));
            AssertPose(c, Placed("c", 3));
        }

        [Test]
        public void ResetRebuildsTheBodyWithItsSettingsAsleep()
        {
            var (withBody, without) = (Placed("body", 1), Placed("none", 2));
            var old = withBody.AddComponent<Rigidbody>();
            old.drag = 0.5f;
            old.angularDrag = 0.25f;
            old.mass = 5;
            old.freezeRotation = true;
            old.constraints = RigidbodyConstraints.FreezeRotation;
            old.collisionDetectionMode = CollisionDetectionMode.Continuous;
            old.centerOfMass = new Vector3(0, -1, 0);
            old.interpolation = RigidbodyInterpolation.Interpolate;
            old.maxAngularVelocity = 20;

            Reset(new[] { Record(withBody, without) }, null);

            var rb = withBody.GetComponent<Rigidbody>();
            Assert.That(rb, Is.Not.Null.And.Not.SameAs(old));
            Assert.That(rb.drag, Is.EqualTo(0.5f));
            Assert.That(rb.angularDrag, Is.EqualTo(0.25f));
            Assert.That(rb.mass, Is.EqualTo(5));
            Assert.That(rb.freezeRotation, Is.True);
            Assert.That(rb.constraints, Is.EqualTo(RigidbodyConstraints.FreezeRotation));
            Assert.That(rb.collisionDetectionMode, Is.EqualTo(CollisionDetectionMode.Continuous));
            Assert.That(rb.centerOfMass, Is.EqualTo(new Vector3(0, -1, 0)));
            Assert.That(rb.interpolation, Is.EqualTo(RigidbodyInterpolation.Interpolate));
            Assert.That(rb.maxAngularVelocity, Is.EqualTo(20));
            Assert.That(rb.IsSleeping(), Is.True);
            Assert.That(without.GetComponent<Rigidbody>(), Is.Null);
        }

        [Test]
        public void ResetPassesOverANullGroupAndANullInstance()
        {
            var (a, b) = (Placed("a", 1), Placed("b", 2));
            var group = Record(a, a, b);
            group.instances[1] = null;
            Move(a, b);

            Reset(new[] { null, group }, null);

            AssertPose(a, Placed("a", 1));
            AssertPose(b, Placed("b", 2));
        }

        [Test]
        public void GeneratedGroupIsResetAfterTheListedGroups()
        {
            var shared = Placed("shared", 1);
            var listed = Record(shared);
            shared.transform.localPosition = new Vector3(4, 5, 6);
            var generated = Record(shared);
            Move(shared);

            Reset(new[] { listed }, generated);

            Assert.That(shared.transform.localPosition, Is.EqualTo(new Vector3(4, 5, 6)));
        }
    }
}
