/*
 * Wires the services into the container. The REST client made from restUrl is shared by the emoji,
 * user and statistics services, and the user service also gets the emoji service and a WebSocket
 * client on socketUrl.
 */
using DCCommons.Networking.Rest;
using DCCommons.Networking.WebSocket;
using MQ.Service;
using UnityEngine;
using Zenject;

namespace MQ.Installers;

public class MainInstaller : MonoInstaller
{
    [SerializeField]
    private string restUrl;

    [SerializeField]
    private string socketUrl;

    public override void InstallBindings()
    {
        DCRestClient restClient = new DCRestClient(restUrl);
        EmojisService emojisService = new EmojisService(restClient);
        Container.BindInstance(emojisService);
        Container.BindInstance(new UserService(new WebSocketClient(socketUrl), restClient, emojisService));
        Container.BindInstance(new UserStatisticsService(restClient));
        Container.BindInstance(new AnalyticsService());
    }
}
