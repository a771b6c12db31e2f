# Plain stand-in for the temperature controller (a device), used only on this machine: a Modbus TCP
# server with holding registers 0..65535 (0-based addresses, unit 1) on 127.0.0.1, port 502 or argv[1].
# Run with Debian's python3 and python3-pymodbus: /usr/bin/python3 stubs/controller.py [port]
import sys
from pymodbus.datastore import ModbusSequentialDataBlock, ModbusServerContext, ModbusSlaveContext
from pymodbus.server import StartTcpServer

registers = ModbusSlaveContext(hr=ModbusSequentialDataBlock(0, [0] * 65536), zero_mode=True)
port = int(sys.argv[1]) if len(sys.argv) > 1 else 502
StartTcpServer(context=ModbusServerContext(slaves={1: registers}, single=False), address=("127.0.0.1", port),
               allow_reuse_address=True)
