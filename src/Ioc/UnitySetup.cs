/*
 * Factory type that builds and returns a configured Unity dependency injection container.
 */
using Unity;
namespace Messaging.Ioc
{
    public delegate IUnityContainer UnitySetup();
}
