// Stand-in for Microsoft.ProjectOxford.Face, a retired cloud face service (not served): the client
// members CoreFaceCompare calls, run in process. A "face" is read from the image bytes given: any
// non-empty image holds one face, described by the histogram of its bytes, and two faces match
// with the overlap of their histograms as the confidence.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.ProjectOxford.Face.Contract;

namespace Microsoft.ProjectOxford.Face
{
    public class FaceAPIException : Exception
    {
        public FaceAPIException(string message) : base(message)
        {
        }
    }

    public class FaceServiceClient
    {
        /// <summary>
        /// The least overlap at which a face is taken to be the person's.
        /// </summary>
        private const double MatchThreshold = 0.5;

        private class PersonGroup
        {
            public Dictionary<Guid, List<double[]>> Persons = new Dictionary<Guid, List<double[]>>();
            public Status Training = Status.Failed;
        }

        private readonly Dictionary<string, PersonGroup> groups = new Dictionary<string, PersonGroup>();
        private readonly Dictionary<Guid, double[]> detectedFaces = new Dictionary<Guid, double[]>();

        /// <summary>
        /// The key and endpoint are not used: nothing leaves the process.
        /// </summary>
        public FaceServiceClient(string subscriptionKey, string apiRoot)
        {
        }

        private PersonGroup GetGroup(string personGroupId)
        {
            if (!groups.TryGetValue(personGroupId, out var group))
                throw new FaceAPIException($"Person group {personGroupId} not found.");
            return group;
        }

        private static double[] ReadFace(Stream imageStream)
        {
            var bytes = new MemoryStream();
            imageStream.CopyTo(bytes);
            if (bytes.Length == 0)
                return null;
            var histogram = new double[64];
            foreach (var b in bytes.ToArray())
                histogram[b / 4]++;
            return histogram.Select(count => count / bytes.Length).ToArray();
        }

        private static double Overlap(double[] a, double[] b)
        {
            return a.Zip(b, Math.Min).Sum();
        }

        public Task CreatePersonGroupAsync(string personGroupId, string name)
        {
            if (groups.ContainsKey(personGroupId))
                throw new FaceAPIException($"Person group {personGroupId} already exists.");
            groups[personGroupId] = new PersonGroup();
            return Task.CompletedTask;
        }

        public Task<CreatePersonResult> CreatePersonAsync(string personGroupId, string name)
        {
            var personId = Guid.NewGuid();
            GetGroup(personGroupId).Persons[personId] = new List<double[]>();
            return Task.FromResult(new CreatePersonResult { PersonId = personId });
        }

        public Task<Contract.Face[]> DetectAsync(Stream imageStream)
        {
            var face = ReadFace(imageStream);
            if (face == null)
                return Task.FromResult(new Contract.Face[0]);
            var faceId = Guid.NewGuid();
            detectedFaces[faceId] = face;
            return Task.FromResult(new[] { new Contract.Face { FaceId = faceId } });
        }

        public Task<AddPersistedFaceResult> AddPersonFaceAsync(string personGroupId, Guid personId, Stream imageStream)
        {
            var group = GetGroup(personGroupId);
            var face = ReadFace(imageStream);
            if (face == null || !group.Persons.ContainsKey(personId))
                throw new FaceAPIException("No face to add.");
            group.Persons[personId].Add(face);
            group.Training = Status.Failed;
            return Task.FromResult(new AddPersistedFaceResult { PersistedFaceId = Guid.NewGuid() });
        }

        public Task TrainPersonGroupAsync(string personGroupId)
        {
            // Training ends at once, so the status never reads Running. The service trains in the
            // background and is polled until done.
            GetGroup(personGroupId).Training = Status.Succeeded;
            return Task.CompletedTask;
        }

        public Task<TrainingStatus> GetPersonGroupTrainingStatusAsync(string personGroupId)
        {
            return Task.FromResult(new TrainingStatus { Status = GetGroup(personGroupId).Training });
        }

        /// <summary>
        /// For each detected face, the group's persons it matches, best first.
        /// </summary>
        public Task<IdentifyResult[]> IdentifyAsync(string personGroupId, Guid[] faceIds)
        {
            var group = GetGroup(personGroupId);
            if (group.Training != Status.Succeeded)
                throw new FaceAPIException($"Person group {personGroupId} is not trained.");
            var results = faceIds.Select(faceId => new IdentifyResult
            {
                Candidates = group.Persons
                    .Where(p => p.Value.Any())
                    .Select(p => new Candidate { Confidence = p.Value.Max(f => Overlap(f, detectedFaces[faceId])) })
                    .Where(c => c.Confidence >= MatchThreshold)
                    .OrderByDescending(c => c.Confidence)
                    .ToArray()
            }).ToArray();
            return Task.FromResult(results);
        }

        public Task DeletePersonAsync(string personGroupId, Guid personId)
        {
            GetGroup(personGroupId).Persons.Remove(personId);
            return Task.CompletedTask;
        }

        public Task DeletePersonGroupAsync(string personGroupId)
        {
            groups.Remove(personGroupId);
            return Task.CompletedTask;
        }
    }
}

namespace Microsoft.ProjectOxford.Face.Contract
{
    public class Face
    {
        public Guid FaceId { get; set; }
    }

    public class CreatePersonResult
    {
        public Guid PersonId { get; set; }
    }

    public class AddPersistedFaceResult
    {
        public Guid PersistedFaceId { get; set; }
    }

    public enum Status
    {
        Running,
        Succeeded,
        Failed,
    }

    public class TrainingStatus
    {
        public Status Status { get; set; }
    }

    public class Candidate
    {
        public double Confidence { get; set; }
    }

    public class IdentifyResult
    {
        public Candidate[] Candidates { get; set; }
    }
}
