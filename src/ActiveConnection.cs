/*
 * Holds a TcpClient together with a Stream as two public fields.
 */
using System.Net.Sockets;
using System.IO;
using UnityEngine;

internal class ActiveConnection {
    public TcpClient client;
    public Stream stream;
}
