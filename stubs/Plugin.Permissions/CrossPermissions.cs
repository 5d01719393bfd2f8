// Stand-in for Plugin.Permissions: a request asks the current activity for the Android permissions; the activity's OnRequestPermissionsResult brings the answer back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Camera, Storage }

    public enum PermissionStatus { Denied, Granted }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static PermissionsImplementation Current => PermissionsImplementation.Current;
    }

    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>
        /// The platform's part, set by the device when Forms starts: asks the current activity for the Android
        /// permissions under a request code.
        /// </summary>
        public static Action<string[], int> RequestOnActivity { get; set; }

        const int RequestCode = 1;
        readonly Dictionary<string, bool> granted = new Dictionary<string, bool>();
        TaskCompletionSource<bool> pending;

        /// <summary>Granted when the device has granted every Android permission it stands for; not asked yet: denied.</summary>
        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            lock (granted)
                return Task.FromResult(AndroidNames(permission).All(name => granted.TryGetValue(name, out var yes) && yes) ? PermissionStatus.Granted : PermissionStatus.Denied);
        }

        /// <summary>Asks the activity only for what is not granted yet, and waits for its answer.</summary>
        public async Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var missing = new List<string>();
            foreach (var permission in permissions)
                if (await CheckPermissionStatusAsync(permission) != PermissionStatus.Granted)
                    missing.AddRange(AndroidNames(permission));
            if (missing.Count > 0)
            {
                var answer = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                lock (granted)
                    pending = answer;
                RequestOnActivity(missing.ToArray(), RequestCode);
                await answer.Task;
            }
            var statuses = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
                statuses[permission] = await CheckPermissionStatusAsync(permission);
            return statuses;
        }

        /// <summary>The activity's answer: a result of 0 is Android's PERMISSION_GRANTED.</summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Array grantResults)
        {
            TaskCompletionSource<bool> answer;
            lock (granted)
            {
                for (int i = 0; i < permissions.Length && i < grantResults.Length; i++)
                    granted[permissions[i]] = Convert.ToInt32(grantResults.GetValue(i)) == 0;
                answer = pending;
                pending = null;
            }
            answer?.TrySetResult(true);
        }

        static string[] AndroidNames(Permission permission)
        {
            switch (permission)
            {
                case Permission.Camera: return new[] { "android.permission.CAMERA" };
                default: return new[] { "android.permission.READ_EXTERNAL_STORAGE", "android.permission.WRITE_EXTERNAL_STORAGE" };
            }
        }
    }
}
