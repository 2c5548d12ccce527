// Stand-in for Firebase's app check: every dependency is available at once.
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus { Available }

	public sealed class FirebaseApp
	{
		public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
		{
			return Task.FromResult(DependencyStatus.Available);
		}
	}
}
