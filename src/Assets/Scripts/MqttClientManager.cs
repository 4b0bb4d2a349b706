using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using MQTTnet;
using UnityEngine;

/// <summary>
/// Quản lý kết nối MQTT: nhận order và instantActions vào hàng đợi, gửi tin nhắn lên broker.
/// </summary>
public class MqttClientManager
{
    private readonly IMqttClient mqttClient;
    private readonly string broker;
    private readonly int port;
    private readonly string username;
    private readonly string password;
    private readonly string clientId;
    private readonly string orderTopic;
    private readonly string instantActionsTopic;
    private readonly ConcurrentQueue<string> jsonQueue;
    private readonly ConcurrentQueue<string> instantActionQueue;

    // Constructor
    public MqttClientManager(string broker, int port, string username, string password, string clientId,
        string orderTopic, string instantActionsTopic, ConcurrentQueue<string> jsonQueue, ConcurrentQueue<string> instantActionQueue)
    {
        this.broker = broker;
        this.port = port;
        this.username = username;
        this.password = password;
        this.clientId = clientId;
        this.orderTopic = orderTopic;
        this.instantActionsTopic = instantActionsTopic;
        this.jsonQueue = jsonQueue;
        this.instantActionQueue = instantActionQueue;

        mqttClient = new MqttClientFactory().CreateMqttClient();
        mqttClient.ApplicationMessageReceivedAsync += OnMessageReceived;
    }

    /// <summary>
    /// Kết nối tới broker và đăng ký topic order, instantActions.
    /// </summary>
    public async Task InitializeAsync()
    {
        try
        {
            var options = new MqttClientOptionsBuilder()
                .WithTcpServer(broker, port)
                .WithCredentials(username, password)
                .WithClientId(clientId)
                .Build();
            await mqttClient.ConnectAsync(options);

            var subscribeOptions = new MqttClientSubscribeOptionsBuilder()
                .WithTopicFilter(orderTopic)
                .WithTopicFilter(instantActionsTopic)
                .Build();
            await mqttClient.SubscribeAsync(subscribeOptions);
            Debug.Log($"Đã kết nối MQTT broker {broker}:{port} với clientId {clientId}, đăng ký topic {orderTopic} và {instantActionsTopic}.");
        }
        catch (Exception e)
        {
            Debug.LogError($"Lỗi khi kết nối MQTT broker {broker}:{port}: {e.Message}");
        }
    }

    /// <summary>
    /// Đưa tin nhắn nhận được vào hàng đợi theo topic.
    /// </summary>
    private Task OnMessageReceived(MqttApplicationMessageReceivedEventArgs e)
    {
        string topic = e.ApplicationMessage.Topic;
        string payload = e.ApplicationMessage.ConvertPayloadToString();
        if (topic == orderTopic)
        {
            jsonQueue.Enqueue(payload);
        }
        else if (topic == instantActionsTopic)
        {
            instantActionQueue.Enqueue(payload);
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Gửi payload lên topic; lỗi được trả về qua Task.
    /// </summary>
    /// <param name="topic">Topic MQTT.</param>
    /// <param name="payload">Nội dung JSON.</param>
    public async Task PublishAsync(string topic, string payload)
    {
        await mqttClient.PublishStringAsync(topic, payload);
    }

    /// <summary>
    /// Ngắt kết nối khỏi broker.
    /// </summary>
    public async Task StopAsync()
    {
        if (mqttClient.IsConnected)
        {
            await mqttClient.DisconnectAsync();
        }
        Debug.Log($"Đã ngắt kết nối MQTT broker {broker}:{port}.");
    }
}
