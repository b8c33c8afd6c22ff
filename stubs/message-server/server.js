// Stand-in for the game's socket.io message server (not the real server).
// node server.js PORT: listens on 127.0.0.1:PORT, prints each event a client emits,
// emits each typed line "EVENT {json}" to every client, and on "drop" disconnects them.
const http = require("http").createServer();
const { Server } = require("socket.io");
const io = new Server(http);
const port = Number(process.argv[2] || 3000);

io.on("connection", (socket) => {
  console.log("connect " + socket.id);
  socket.onAny((name, ...args) => console.log(name + " " + args.map((a) => JSON.stringify(a)).join(" ")));
  socket.on("disconnect", (reason) => console.log("disconnect " + socket.id + " " + reason));
});

require("readline").createInterface({ input: process.stdin }).on("line", (line) => {
  line = line.trim();
  if (!line) return;
  if (line === "drop") return io.disconnectSockets(true);
  const i = line.indexOf(" ");
  try {
    if (i < 0) io.emit(line);
    else io.emit(line.slice(0, i), JSON.parse(line.slice(i + 1)));
  } catch (err) {
    console.log("bad line: " + err.message);
  }
});

http.listen(port, "127.0.0.1", () => console.log("listening " + port));
