#!/bin/bash
# Stand-in for a wireless controller: an OpenSSH server on 127.0.0.1 port 22 for the local user
# zfadmin (password zfadmin-pw) that answers only the sta-summary command from aps.txt beside
# this script (answer.sh). Run as root: "start.sh" starts it, "start.sh stop" stops it.
set -e
here="$(cd "$(dirname "$0")" && pwd)"
run="${TMPDIR:-/tmp}/brarivio-controller"
user=zfadmin
pass=zfadmin-pw
if [ "$1" = stop ]; then
    pid="$(cat "$run/sshd.pid" 2>/dev/null)" || exit 0
    grep -qa "$run/sshd_config" "/proc/$pid/cmdline" 2>/dev/null && kill "$pid"
    rm -f "$run/sshd.pid"
    exit 0
fi
[ "$(id -u)" = 0 ] || { echo "start.sh: run as root" >&2; exit 1; }
if ss -ltnH 'sport = :22' | grep -q .; then echo "start.sh: port 22 is in use" >&2; exit 1; fi
id "$user" >/dev/null 2>&1 || useradd -m -s /bin/sh "$user"
echo "$user:$pass" | chpasswd
su -s /bin/sh "$user" -c "test -r '$here/answer.sh' && test -r '$here/aps.txt'" ||
    { echo "start.sh: $user cannot read $here" >&2; exit 1; }
mkdir -p "$run" /run/sshd
[ -f "$run/host_key" ] || ssh-keygen -q -t ed25519 -N '' -f "$run/host_key"
cat > "$run/sshd_config" <<CONF
ListenAddress 127.0.0.1
Port 22
HostKey $run/host_key
PidFile $run/sshd.pid
UsePAM no
PasswordAuthentication yes
KbdInteractiveAuthentication no
PubkeyAuthentication no
PermitRootLogin no
AllowUsers $user
DisableForwarding yes
PermitTTY no
ForceCommand /bin/sh "$here/answer.sh"
CONF
/usr/sbin/sshd -f "$run/sshd_config"
echo "controller stand-in: address 127.0.0.1 (localhost), user $user, password $pass"
